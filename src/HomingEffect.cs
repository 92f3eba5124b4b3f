/*
 * Moves the object in a straight line by a fixed X and Y step every frame, starting from where it
 * stood at Start.
 */
using UnityEngine;
using System;

public class HomingEffect : MonoBehaviour
{
    private Vector3 Homing_base;
    private float Homing_X;
    private float Homing_Y;

    public float Homming_Vel_X;
    public float Homming_Vel_Y;
    // Use this for initialization
    void Start()
    {
        Homing_base = this.transform.position;
        Homing_X = Homing_base.x;
        Homing_Y = Homing_base.y;
        // Adds a random 0 to 0.5 to the X step once, so each instance drifts sideways at its own
        // speed.
        Homming_Vel_X += UnityEngine.Random.Range(0f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        Homing_X += Homming_Vel_X;
        Homing_Y += Homming_Vel_Y;
        // Z is always set to 0, whatever depth the object started at.
        this.transform.position = new Vector3(Homing_X, Homing_Y, 0f);
    }
}
