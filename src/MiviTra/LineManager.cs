/*
 * Draws a short trajectory guide for the player ball from a circle cast that bounces off
 * colliders, driven by a status that Update reads each frame. The status starts at Extra, an idle
 * state. ChangeStatusIfExtraToInit or ChangeStatusIfDoToInit moves it to Init, where the bounce
 * points are recomputed once. Do then redraws the same stored points every frame until End hides
 * the lines and returns to Extra. Two LineRenderers made in Awake show the first two segments, and
 * a circle sprite marks the first bounce point.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MiviTra {
    public class LineManager : SingletonMonoBehaviour<LineManager> {
        private GuideLineStatus _status;

        [SerializeField] private GameObject _CircleSprite;

        [SerializeField] private GameObject prefabLine;
        private List<Vector2> _points = new List<Vector2>();

        private List<LineRenderer> _lineRenderers = new List<LineRenderer>();
        public Vector2 GuideBallStartPosition;
        public Vector2 GuideBallVelocity;

        /// <summary>
        /// Number of LineRenderer children made in Awake, and so the most guide segments that can
        /// be shown.
        /// </summary>
        int _lineCount = 2;

        public enum GuideLineStatus {
            Init,
            Do,
            End,
            Extra,
            OutOfStatus,
        }

        public void Awake() {
            // 複数ポリゴンオブジェクトをインスタンス生成
            for (int i = 0; i < _lineCount; i++) {
                var lineObj = Instantiate(prefabLine, transform.position, Quaternion.identity);
                lineObj.transform.SetParent(transform);
                var line = lineObj.GetComponent<LineRenderer>();
                // Each line starts hidden; DrawOnly turns it on only when enough points exist.
                line.enabled = false;
                _lineRenderers.Add(line);
            }
        }

        public void Start() {
            _status = GuideLineStatus.Extra;
        }

        private void Init() {
            var miviTra = GameObject.FindGameObjectWithTag("Player");
            var rigidbody2D = miviTra.GetComponent<Rigidbody2D>();
            // Three casts at most, starting from the ball's current position along its velocity
            // direction; the stored GuideBallStartPosition and GuideBallVelocity are not read
            // here.
            RayCastOnly(rigidbody2D.position, rigidbody2D.velocity.normalized, 3);
        }

        /// <summary>
        /// Refills _points with the start of each cast that hits something; the point where the
        /// last cast hits is not stored. After a hit, the next cast starts one unit short of where
        /// the circle touched along the old direction. It travels along the reflection, about the
        /// surface normal, of the vector to the contact point. Once a cast has hit a Warp or Force
        /// collider, the next hit adds its start and ends the search, so such a path yields at most
        /// two points.
        /// </summary>
        private void RayCastOnly(Vector2 startPoint, Vector2 rayDir, int n) {
            _points.Clear();
            var hited = false;
            for (int i = 0; i < n; i++) {
                RaycastHit2D hit = Physics2D.CircleCast(startPoint, 1.1f, rayDir);
                if (hit.collider != null) {
                    _points.Add(startPoint);
                    if (hited) {
                        return;
                    }

                    Vector2 reflectVector = hit.point - startPoint;
                    // Example: from (0,0) heading (1,0) with hit.distance 5, the next cast starts
                    // at (4,0).
                    Vector2 endOfVector = startPoint + rayDir * (hit.distance - 1f);
                    rayDir = Vector2.Reflect(reflectVector.normalized, hit.normal);
                    startPoint = endOfVector;
                    if (hit.collider.CompareTag("Warp") || hit.collider.CompareTag("Force")) {
                        hited = true;
                    }
                }
                else {
                    break;
                }
            }
        }

        private void DrawOnly() {
            // Needs at least three points, that is three hits in a row; segment one joins points 0
            // and 1, and segment two joins points 1 and 2.
            if (_points.Count > 2) {
                var i = 1;
                foreach (var line in _lineRenderers) {
                    if (i > _points.Count) {
                        line.enabled = false;
                    }
                    else {
                        line.enabled = true;
                        line.SetVertexCount(2);
                        var pos = _points[i];
                        line.SetPosition(0, _points[i - 1]);
                        line.SetPosition(1, pos);
                        // The circle sprite marks the end of the first segment, where the first
                        // bounce begins.
                        if (i == 1) {
                            _CircleSprite.transform.position = pos;
                            _CircleSprite.SetActive(true);
                        }

                        i++;
                    }
                }
            }
            else {
                DisableLines();
            }
        }

        /// <summary>
        /// Also hides the circle sprite, so any state change that calls this clears the whole
        /// guide.
        /// </summary>
        private void DisableLines() {
            foreach (var line in _lineRenderers) {
                line.enabled = false;
                _CircleSprite.SetActive(false);
            }
        }

        private void DrawLaser(Vector2 startPoint, Vector2 rayDir, int n) {
            var points = new List<Vector2>();
            for (int i = 0; i < n; i++) {
                RaycastHit2D hit = Physics2D.CircleCast(startPoint, 1.5f, rayDir);
                if (hit.collider != null) {
                    points.Add(startPoint);
                    Vector2 reflectVector = hit.point - startPoint;
                    Vector2 endOfVector = hit.point - rayDir;
                    rayDir = Vector2.Reflect(reflectVector.normalized, hit.normal);
                    startPoint = endOfVector;
                }
                else {
                    break;
                }
            }

            if (points.Count > 2) {
            }
        }

        private void DrawLines() {
            var guide = GameObject.FindGameObjectWithTag("BallGuide");
            if (guide == null) {
                return;
            }

            var miviTra = GameObject.FindGameObjectWithTag("Player");
            if (miviTra == null) {
                return;
            }

            var ballGuide = guide.GetComponent<BallGuide>();
            var refrectInfos = ballGuide.GetVertex();
            var refrectCount = 0;
            foreach (var refrectInfo in refrectInfos) {
                if (refrectInfo.Position != Vector2.zero) {
                    refrectCount++;
                }
            }

            if (refrectCount <= 0) {
                return;
            }

            var miviTraRigidbody = miviTra.GetComponent<Rigidbody2D>();
            if (refrectCount == 1) {
                for (int i = 0; i < refrectInfos.Length; i++) {
                    if (refrectInfos[i].Position != Vector2.zero) {
                    }
                }
            }
            else if (refrectCount > 1) {
                Debug.DrawRay(miviTraRigidbody.position, miviTraRigidbody.velocity.normalized);
                var hit = Physics2D.Raycast(miviTraRigidbody.position, miviTraRigidbody.velocity.normalized);
                if (hit.collider != null) {
                    var id = hit.collider.GetInstanceID();
                    if (id != refrectInfos[0].InstanceId) {
                    }
                }
            }
        }

        public void Update() {
            switch (_status) {
                case GuideLineStatus.Init:
                    Init();
                    _status = GuideLineStatus.Do;
                    break;
                case GuideLineStatus.Do:
                    DrawOnly();
                    break;
                case GuideLineStatus.End:
                    DisableLines();
                    _status = GuideLineStatus.Extra;
                    break;
                case GuideLineStatus.Extra:
                    break;
                case GuideLineStatus.OutOfStatus:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sets any status directly with no checks; End hides the lines on the next frame and then
        /// goes to Extra.
        /// </summary>
        public void ChangeStatus(GuideLineStatus status) {
            _status = status;
        }
        
        /// <summary>
        /// 軌道残骸しなくていけないときに呼ぶ
        /// </summary>
        public void ChangeStatusIfExtraToInit() {
            if (_status == GuideLineStatus.Extra) {
                DisableLines();
                var player = GameObject.FindGameObjectWithTag("Player");
                if (player == null) {
                    return;
                }

                var rigidbody2D = player.GetComponent<Rigidbody2D>();
                // The ball's position and velocity at this moment are kept in the public fields
                // before Init runs on the next Update.
                GuideBallStartPosition = rigidbody2D.position;
                GuideBallVelocity = rigidbody2D.velocity;
                _status = GuideLineStatus.Init;
            }
        }

        public void ChangeStatusIfDoToInit() {
            // Only a guide already being drawn is restarted; KakoBlock calls this when it breaks
            // and Walls2D when a swipe turns it, so the guide is recast on the next Update.
            if (_status != GuideLineStatus.Do) {
                return;
            }

            DisableLines();
            var player = GameObject.FindGameObjectWithTag("Player");
            if (player == null) {
                return;
            }

            var rigidbody2D = player.GetComponent<Rigidbody2D>();
            GuideBallStartPosition = rigidbody2D.position;
            GuideBallVelocity = rigidbody2D.velocity;
            _status = GuideLineStatus.Init;
        }

        /// <summary>
        /// OutOfStatus, like Extra, makes Update do nothing, but ChangeStatusIfExtraToInit does not
        /// leave it.
        /// </summary>
        public void ChangeStatusOutOfStatus() {
            DisableLines();
            _status = GuideLineStatus.OutOfStatus;
        }
        
        public void ChangeStatusExtra() {
            DisableLines();
            _status = GuideLineStatus.Extra;
        }
    }
}
