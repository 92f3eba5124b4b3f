/*
 * Loads GameObjects from Resources by path once, keeping them in a static dictionary shared by all
 * callers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MiviTra
{
		public class GameObjectCache {

			static  Dictionary<string, GameObject> _gameObjectDictionary = new Dictionary<string, GameObject>();

			public static GameObject GetGameObject(string fileName) {

				if (_gameObjectDictionary.ContainsKey(fileName)) {
					return _gameObjectDictionary[fileName];
				}
        
        
				// A failed load yields null, and that null is cached too, so the path is not
				// loaded again.
				var gameObject = Resources.Load(fileName) as GameObject;
				_gameObjectDictionary.Add(fileName, gameObject);
				return _gameObjectDictionary[fileName];
			}
		}
}
