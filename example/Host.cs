using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using MiviTra;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Unity's part on the stand-in: boots the game, builds each scene as it loads, feeds touches and button
    /// presses, runs frames and prints what happens.
    /// </summary>
    public static class Host
    {
        private static bool _prepared;
        private static GameManager.GameStatus? _status;

        /// <summary>The boot scene: one object holding the four managers, kept across scenes.</summary>
        public static void Boot(string dataDirectory, GameManager.GameStatus start = GameManager.GameStatus.Signature)
        {
            // Tweens left from an earlier Boot in the same process are killed first, so none keeps
            // running into the new game.
            DOTween.KillAll();
            Engine.Reset();
            Application.persistentDataPath = dataDirectory;
            // The sceneLoaded handler and the prefab registry outlive a Boot, so they are set up
            // once per process. A second handler would build every scene twice.
            if (!_prepared)
            {
                Prefabs.Register();
                SceneManager.sceneLoaded += (scene, mode) =>
                {
                    Console.WriteLine("Scene loaded: " + scene.name);
                    Scenes.Build(scene.name);
                };
                _prepared = true;
            }
            // Cleared so that the first frame after a Boot always prints the status, even if it
            // equals the last run's.
            _status = null;
            var boot = Build.Root("Boot");
            // Every manager and the first status are in place before the root is activated, so
            // none of them wakes with its fields unset.
            Build.Set(boot.AddComponent<GameManager>(), "firstStatus", start);
            boot.AddComponent<ResultManager>();
            boot.AddComponent<SoundManager>();
            boot.AddComponent<AchievementManager>();
            boot.SetActive(true);
        }

        /// <summary>Runs one input line; blank lines and # comments are skipped.</summary>
        public static void Execute(string line)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) return;
            // The rest of the trimmed line after the command word keeps its inner spaces, so paths
            // like "Main Camera" reach click and hit whole.
            var rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "frames":
                    Frames(int.Parse(words[1]));
                    break;
                case "touch":
                    Touch();
                    break;
                case "swipe":
                    Swipe(Number(words[1]), Number(words[2]));
                    break;
                case "click":
                    Click(rest);
                    break;
                case "hit":
                    Hit(rest);
                    break;
                case "move":
                    Move(words[1], Number(words[2]), Number(words[3]));
                    break;
                case "show":
                    foreach (var shown in Show()) Console.WriteLine(shown);
                    break;
                default:
                    Console.WriteLine("Unknown command: " + line);
                    break;
            }
        }

        public static void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                Engine.RunFrame();
                var status = GameManager.Instance?.CurrentStatus;
                // Prints only on a change. The status is null while there is no GameManager
                // instance.
                if (status != _status) Console.WriteLine("GameStatus: " + status);
                _status = status;
            }
        }

        /// <summary>A finger on the middle of the screen for one frame.</summary>
        public static void Touch() => Fingers(new Touch { phase = TouchPhase.Began, position = Centre });

        /// <summary>A drag of dx, dy pixels: began, moved, ended.</summary>
        public static void Swipe(float dx, float dy)
        {
            var delta = new Vector2(dx, dy);
            Fingers(new Touch { phase = TouchPhase.Began, position = Centre });
            // Only the Moved touch carries deltaPosition. Ended reports the final position and no
            // delta.
            Fingers(new Touch { phase = TouchPhase.Moved, position = Centre + delta, deltaPosition = delta });
            Fingers(new Touch { phase = TouchPhase.Ended, position = Centre + delta });
        }

        private static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

        private static void Fingers(params Touch[] touches)
        {
            // The fingers are seen for exactly one frame and are cleared afterwards, so later
            // frames run with no touch.
            Input.touches = touches;
            Frames(1);
            Input.touches = new Touch[0];
        }

        /// <summary>Presses the button at path, as a tap on it would.</summary>
        public static void Click(string path)
        {
            var button = Find(path)?.GetComponent<Button>();
            if (button == null) Console.WriteLine("No button at " + path);
            else if (!button.interactable) Console.WriteLine("Button not interactable: " + path);
            else button.onClick.Invoke();
        }

        /// <summary>The ball tagged Player collides with the object at path.</summary>
        public static void Hit(string path)
        {
            var ball = GameObject.FindWithTag("Player");
            var other = Find(path);
            if (ball == null || other == null)
            {
                Console.WriteLine(ball == null ? "No ball" : "Nothing at " + path);
                return;
            }
            var collider = other.GetComponent<Collider2D>();
            // A disabled collider never collides. A ball on the BallPool layer also goes through
            // anything on the Block layer.
            if ((collider != null && !collider.enabled) || (ball.layer == MiviTraConst.Layers.BallPool && other.layer == MiviTraConst.Layers.Block))
            {
                Console.WriteLine("The ball passes through " + path);
                return;
            }
            // As Unity does, the body a collider belongs to hears of the contact too.
            var body = other.GetComponentInParent<Rigidbody2D>();
            // When the collider sits on the body's own object, it is listed once so it does not
            // hear the contact twice.
            var receivers = body == null || body.gameObject == other ? new[] { other } : new[] { other, body.gameObject };
            // Each side gets Enter and then Exit. The other object and its body hear each message
            // before the ball does.
            foreach (var message in new[] { "OnCollisionEnter2D", "OnCollisionExit2D" })
            {
                foreach (var receiver in receivers) receiver.SendMessage(message, new Collision2D(ball));
                ball.SendMessage(message, new Collision2D(other));
            }
        }

        public static void Move(string path, float x, float y)
        {
            var obj = Find(path);
            if (obj == null) Console.WriteLine("Nothing at " + path);
            else obj.transform.position = new Vector3(x, y, obj.transform.position.z);
        }

        /// <summary>The status, the scene and every active Text as path = text.</summary>
        public static List<string> Show()
        {
            var lines = new List<string>
            {
                "GameStatus: " + GameManager.Instance?.CurrentStatus,
                "Scene: " + SceneManager.GetActiveScene().name
            };
            // Disabled Texts and empty strings are left out.
            lines.AddRange(UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != "").Select(t => PathOf(t.transform) + " = " + t.text));
            return lines;
        }

        /// <summary>
        /// GameObject.Find, where a later part may name the n-th of same-named children as Name[n]
        /// (instantiated items share a name).
        /// </summary>
        public static GameObject Find(string path)
        {
            // Paths without an index are left to GameObject.Find. The first part is always looked
            // up by plain name.
            if (!path.Contains('[')) return GameObject.Find(path);
            var parts = path.Split('/');
            var current = GameObject.Find(parts[0])?.transform;
            foreach (var part in parts.Skip(1))
            {
                if (current == null) return null;
                var name = part.Split('[')[0];
                // A part with no index means the first match. For example, "Item[2]" is the third
                // child named Item, and an index past the last match gives null.
                var index = part.Contains('[') ? int.Parse(part.Split('[', ']')[1]) : 0;
                current = current.Cast<Transform>().Where(c => c.gameObject.name == name).Skip(index).FirstOrDefault();
            }
            return current?.gameObject;
        }

        private static string PathOf(Transform transform) =>
            transform.parent == null ? transform.gameObject.name : PathOf(transform.parent) + "/" + transform.gameObject.name;

        /// <summary>
        /// The invariant culture keeps "1.5" parsing the same under any system locale.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);
    }
}
