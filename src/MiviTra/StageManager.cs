using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MiviTra
{
    /// <summary>
    /// Builds the stage of the current battle and stage: its blocks, kako blocks and ball, and the
    /// pause button. The mode managers drive it.
    /// </summary>
    public class StageManager : MonoBehaviour
    {
        public GameObject StageAoriPanel;
        public GameObject StageReadyToStartPanel;
        public GameObject StageGameOverPanel;
        public GameObject StageBlockHolder;
        public GameObject StagePoseButton;
        public GameObject StagePoseWindow;
        public Walls2D StageWalls2D;
        public BlockManager StageBlockManager;

        public int Minutes;
        public int Seconds;
        public int GuideTime;
        public int KakoisanLifeMax;
        public GameObject BGPrefab;

        private int _battleId;
        private int _stageId;
        private GameObject _ball;

        /// <summary>
        /// The stage values are read here because the mode managers' Preload and InitGame read
        /// them before Init.
        /// </summary>
        public void Awake()
        {
            _battleId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentBattleId;
            _stageId = SingletonMonoBehaviour<ResultManager>.Instance.CurrentStageId;
            var stageMaster = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.StageMasterCacheRepository
                .FindById(_battleId, _stageId);
            Minutes = stageMaster.Minutes;
            Seconds = stageMaster.Seconds;
            GuideTime = stageMaster.GuideTime;
            KakoisanLifeMax = stageMaster.KakoisanLife;
            BGPrefab = Resources.Load(stageMaster.BGPrefabName) as GameObject;
        }

        /// <summary>
        /// The enclosure is built once the scene is up; the modes rebuild it with KakoSetup(true).
        /// </summary>
        private void Start()
        {
            KakoSetup(false);
        }

        /// <summary>
        /// Removes the blocks of the previous round.
        /// </summary>
        public void Init()
        {
            foreach (Transform child in StageBlockHolder.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public void SetUpBlocks(Action<int, Vector3> attack, Action combo)
        {
            CreateBlocks(attack, combo);
        }

        /// <summary>
        /// Brings every block back, the leftovers replaced. BlockManager keeps the balls out of the
        /// way until the new blocks have been born.
        /// </summary>
        public void RecoverBlocks(Action<int, Vector3> attack, Action combo)
        {
            Init();
            var blocks = CreateBlocks(attack, combo);
            StageBlockManager.ChangeStatusInit();
            foreach (var block in blocks)
            {
                StageBlockManager.AddAnimatorList(block.GetComponent<Collider2D>());
            }
        }

        private List<Block> CreateBlocks(Action<int, Vector3> attack, Action combo)
        {
            var blockMasters = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.BlockMasterCacheRepository
                .FindByBattleIdAndStageId(_battleId, _stageId);
            return blockMasters.Select(blockMaster =>
            {
                var prefab = (GameObject)Resources.Load(BlockPrefabName(blockMaster.Type));
                var obj = Place(prefab, StageBlockHolder.transform, blockMaster.X, blockMaster.Y);
                var block = obj.GetComponent<Block>();
                block.Setup(blockMaster.Type, blockMaster.Life, attack, combo);
                return block;
            }).ToList();
        }

        private static string BlockPrefabName(BlockType type)
        {
            switch (type)
            {
                case BlockType.Normal:
                    return "Prefabs/Block/BlockNormal";
                case BlockType.Big:
                    return "Prefabs/Block/BlockBig";
                case BlockType.SpeedUp:
                    return "Prefabs/Block/BlockSpUp";
                case BlockType.Add:
                    return "Prefabs/Block/BlockAdd";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// A copy of the prefab as a child of the parent, at X, Y in the parent's space.
        /// </summary>
        private static GameObject Place(GameObject prefab, Transform parent, float x, float y)
        {
            var obj = Instantiate(prefab);
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = new Vector3(x, y, 0);
            return obj;
        }

        /// <summary>
        /// Replaces the ball with a fresh one, waiting for its start at the stage's position.
        /// </summary>
        public void BallSetUp()
        {
            BallDestroy();
            var ballMaster = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.BallMasterCacheRepository
                .FindById(_battleId, _stageId);
            var prefab = (GameObject)Resources.Load("Prefabs/Ball/Ball");
            _ball = Instantiate(prefab, new Vector3(ballMaster.X, ballMaster.Y, 0), Quaternion.identity);
            var ball = _ball.GetComponent<BallBase>();
            ball.Direction = ballMaster.Direction;
            ball.Speed = ballMaster.Speed;
            ball.MaxSpeed = ballMaster.MaxSpeed;
            ball.MinSpeed = ballMaster.MinSpeed;
            ball.OffSetBase = ballMaster.OffSetBase;
            ball.OffSetMax = ballMaster.OffSetMax;
            ball.BlockTimer = (int)ballMaster.BlockTimer;
            var user = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraUser;
            ball.AvatarName = user.GetSelectAvatarName();
            ball.IsGuideOff = user.UserInformation.IsGuideOff;
        }

        public void BallStart()
        {
            _ball.GetComponent<BallBase>().ChangeStatus(BallBase.BallStatus.Start);
        }

        public void BallStop()
        {
            if (_ball != null)
            {
                _ball.GetComponent<BallBase>().Stop();
            }
        }

        /// <summary>
        /// The ball is untagged at once, so that lookups of the Player in this frame find only its
        /// replacement.
        /// </summary>
        public void BallDestroy()
        {
            if (_ball != null)
            {
                _ball.tag = MiviTraConst.Tags.Untagged;
                Destroy(_ball);
            }
            _ball = null;
        }

        public void BallViewGude()
        {
            if (_ball != null)
            {
                _ball.GetComponent<BallBase>().IsViewGuide = true;
            }
        }

        public void PoseButton(bool show)
        {
            StagePoseButton.SetActive(show);
        }

        /// <summary>
        /// Builds one kako block per KakoMaster row on the enclosure; reset first removes those on
        /// it, whether built here or placed in the scene.
        /// </summary>
        public void KakoSetup(bool reset)
        {
            if (reset)
            {
                foreach (var kakoBlock in StageWalls2D.GetComponentsInChildren<KakoBlock>())
                {
                    Destroy(kakoBlock.gameObject);
                }
            }

            var kakoMasters = SingletonMonoBehaviour<ResultManager>.Instance.MiviTraContext.KakoMasterCacheRepository
                .FindByBattleIdAndStageId(_battleId, _stageId);
            var prefab = (GameObject)Resources.Load("Prefabs/Block/KakoBlock");
            foreach (var kakoMaster in kakoMasters)
            {
                var obj = Place(prefab, StageWalls2D.transform, kakoMaster.X, kakoMaster.Y);
                var kakoBlock = obj.GetComponent<KakoBlock>();
                kakoBlock.Life = kakoMaster.Life;
                kakoBlock.UnBrakeble = kakoMaster.UnBrakeble;
            }
        }

        /// <summary>
        /// The pause button's handler: the window opens only while the current mode allows it.
        /// </summary>
        public void OnPoseButton()
        {
            var stateManager = SingletonMonoBehaviour<GameManager>.Instance.CrrentStateManager as ICanPose;
            if (stateManager != null && stateManager.CanPose())
            {
                StagePoseWindow.SetActive(true);
            }
        }
    }
}
