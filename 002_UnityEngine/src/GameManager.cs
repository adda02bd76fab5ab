/**
 * GameManager
 * 游戏管理器负责 管理玩家数据  搜索玩家附近的角色 切换场景 保存数据 等等
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using FIMSpace.Basics;
using FIMSpace.GroundFitter;
using Gpm.Ui;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton MonoBehaviour that holds the loaded save data, the player actor, the current attack
/// and eat targets and the scene transitions; other code reaches it through Instance and listens to
/// the events it raises.
/// </summary>
public class GameManager : SingletonMono<GameManager>
{
    /// <summary>
    /// Created when the field initialises, so it exists before Awake runs; InitPlayer loads the
    /// player through it, and GoToHome and BackToWorld call Reset on it before leaving a scene.
    /// </summary>
    public ActorManager ActorManager { get; protected set; }=new ActorManager();
    public GameData GameData { get; protected set; }
    public SkillManager SkillManager { get; protected set; }
    public GuideManager GuideManager { get; protected set; }
    public GameTaskManager GameTaskManager { get; protected set; }
    
    //上一个场景名字
    private string lastScene = string.Empty;
    
    // 玩家起始位置标记
    public Transform playerStartPoint;
    
    public Camera mainCamera;
    public GameObject picCameraMask;
    
    public Transform tranSelectDecal;
    
    public Transform tranGroupMap;
    public Camera mapCamera;

    
    //玩家
    public ActorComponent Player { get; protected set; }
    //选中标记高度
    public float posYSelectDecal=5f;
    
    //检索范围
    public float rangeSelectEnemy = 5f;

    /// <summary>
    /// Set again by ReloadRefrence from the object named GroupRainAndLight after each scene load,
    /// so the value set in the inspector only lasts until the first transition.
    /// </summary>
    public RainAndLightning RainAndLightning;
    
    /// <summary>
    /// Both are read from mainCamera in InitCamera, so they stay null until the first
    /// RefreshPlayerPos; SkillHawkeye, CameraShake and the camera lock in SetSelectEnemy rely on
    /// that call having run.
    /// </summary>
    private ScanEffect _scanEffect;
    private FBasic_TPPCameraBehaviour cameraBehaviour;
    
    #region 事件

    //玩家命中事件
    public event Action<int,ActorComponent> ActionOnActorHit;
    public event Action<ActorComponent,TipType,int> ActionOnTipEvent;
    public event Action ActionOnBreakEat;
    public event Action<int> ActionOnFunctionUnlock;
    #endregion
    
    /// <summary>
    /// The order matters: data modules are registered before InitGameData and InitPlayer, because
    /// InitPlayer reads ActorDataModule and GameData.CurActorId. Being async void, everything after
    /// the first await finishes in later frames, and Update returns early until Player is set.
    /// </summary>
    protected override async void Awake()
    {
        base.Awake();
        // If the decal is not assigned, the active scene must contain an active object named
        // SelectDecal, or reading .transform on the null result throws.
        if (tranSelectDecal == null)
        {
            tranSelectDecal = GameObject.Find("SelectDecal").transform;
        }
        tranSelectDecal.gameObject.SetActive(false);
        DataModuleManger.getInstance.RegisterDataModule();

        SoundManager.getInstance.Init();

        // Must come before InitPlayer, which picks the player prefab from GameData.CurActorId.
        InitGameData();
        await InitPlayer();
        
        GameData.RegisetEvent();
        
        SoundManager.getInstance.PlaySound(SoundName.BGM, true);
        
        SkillManager = SkillManager.InitSkillData();
        this.redPointManager = new RedPointManager();
        
        // The player loaded above is sent back to the pool at once, so the start view opens with
        // no player in the world; FirstInGame loads it again after the Game scene is ready.
        HidePlayer();
        //第一次加载场景
        await UIManager.getInstance.Open<UIStartVoew>();

        SDKManager.LogEvent(PointName.EnterGame);
    }
    


    /// <summary>
    /// The null checks matter because GuideManager is only created in FirstInGame and
    /// GameTaskManager only in InitGameTask, so a save before entering the game skips them.
    /// </summary>
    public void SaveData()
    {
        GameData?.OnSerializable();
        SkillManager?.SaveData();
        GuideManager?.SaveData();
        GameTaskManager?.OnSerializable();
    }

    /// <summary>
    /// Views load one after another in the order the module returns them, each awaited before the
    /// next starts, so the total time is the sum of all the loads.
    /// </summary>
    protected async Task PreLoadViews()
    {
        PreLoadItem[] viewList = DataModuleManger.GetDataModule<PreLoadModule>().GetDataAll();
        foreach (var item in viewList)
        {
            await UIManager.getInstance.GetView(item.DataTemp.ViewName);
        }
       
    }

    /// <summary>
    /// The load callback runs after the Game scene is loaded. ReloadRefrence goes first so that
    /// RefreshPlayerPos finds the new PlayerStartPoint, and InitPlayer must finish before
    /// AutoRotateNow, because InitPlayer sets cameraBehaviour through InitCamera.
    /// </summary>
    public async void FirstInGame()
    {
        var load = await UIManager.getInstance.Open<UILoadingView>();
        load.LoadSceneAsync("Game",async () =>
        {
            GameManager.Instance.ReloadRefrence();
            GameManager.Instance.RainAndLightning.Open();
            await GameManager.Instance.InitPlayer();
            cameraBehaviour.AutoRotateNow();
            // Subscribes on the player instance that InitPlayer just loaded, so a level-up runs
            // the unlock check and then saves.
            Player.ActionOnLevelUpEvent+=PlayerOnActionOnLevelUpEvent;
            
            //预加载一些UI
            await PreLoadViews();
            
            // Guide data is created only here, after the preloaded views.
            GuideManager=global::GuideManager.InitData();
            GameManager.Instance.InitGameTask();
            
            var gamePlayView= await UIManager.getInstance.Open<UIGamePlayView>();
            //摇杆
            gamePlayView.Input = GameManager.Instance.Player.GetComponent<FGroundFitter_Input>();
            RenderSettings.fog = true;

        },
        async () =>
        {
        },false);
        
    }

    /// <summary>
    /// Works like InitGameData: an empty stored string gives a fresh manager, a stored one is
    /// parsed, and Init runs on every path.
    /// </summary>
    public async void InitGameTask()
    {
        string taskInfo = PlayerPrefsTools.GetData(PlayerPrefsKey.GameTaskJson);
        if (string.IsNullOrEmpty(taskInfo))
        {
            GameTaskManager=new GameTaskManager();
        }
        else
        {
            try
            {
                GameTaskManager = JsonConvert.DeserializeObject<GameTaskManager>(taskInfo);
            }
            catch(Exception e)
            {
                // A parse failure drops the stored task state and starts from a new manager,
                // without logging the exception.
                GameTaskManager=new GameTaskManager();
            }
        }
        GameTaskManager.Init();
    }

    /// <summary>
    /// An empty key gives a new GameData; JSON that fails to parse also falls back to a new
    /// GameData, so the game starts with default progress rather than stopping.
    /// </summary>
    private void InitGameData()
    {
        string DataJson = PlayerPrefsTools.GetData(PlayerPrefsKey.GameDataJson);
        if (string.IsNullOrEmpty(DataJson))
        {
            GameData = new GameData();
        }
        else
        {
            try
            {
                GameData = JsonConvert.DeserializeObject<GameData>(DataJson);
            }
            catch (Exception e)
            {
                GameData = new GameData();
            }
        }
    }


    


    /// <summary>
    /// The newly loaded scene must contain objects named PlayerStartPoint and GroupRainAndLight;
    /// each scene transition calls this before InitPlayer so that the player spawns at that scene's
    /// start point.
    /// </summary>
    public void ReloadRefrence()
    {
        playerStartPoint = GameObject.Find("PlayerStartPoint").transform;
        RainAndLightning = GameObject.Find("GroupRainAndLight").GetComponent<RainAndLightning>();
    }
    
    /// <summary>
    /// Loads the prefab for GameData.CurActorId at the world origin, tags it Player and applies its
    /// skin, then RefreshPlayerPos moves it to the start point and points the camera at it.
    /// </summary>
    public async Task InitPlayer()
    {
        var data = DataModuleManger.GetDataModule<ActorDataModule>().GetData(GameData.CurActorId, ActorType.Player);
        //载入玩家
        Player = await ActorManager.LoadActor(data.PrefabName,"Prefabs/Animals/",Vector3.zero);
        Player.transform.tag = "Player";
        Player.GetSkin();
        RefreshPlayerPos();
    }
    
    /// <summary>
    /// With no start point the player is placed at (1,1,1) with no rotation. Rotation is set before
    /// position, then InGround and MoveForward run, and InitCamera makes the camera follow this
    /// transform.
    /// </summary>
    public void RefreshPlayerPos()
    {
        //玩家的位置与旋转
        Vector3 pos;
        Quaternion rot;
        pos = Vector3.one;
        rot=Quaternion.identity;
        // Uses Unity's bool conversion, so a destroyed start point counts as missing, the same as
        // null.
        if (playerStartPoint)
        {
            pos = playerStartPoint.position;
            rot = playerStartPoint.rotation;

        }

        Player.transform.rotation = rot;
        Player.transform.position = pos;

        Player.InGround();
        Player.MoveForward();
        InitCamera();
    }

    /// <summary>
    /// Unregisters the player's events and then returns its object to the pool; the Player property
    /// keeps pointing at that object until the next InitPlayer replaces it.
    /// </summary>
    public void HidePlayer()
    {
        if (Player)
        {
            Player.UnRegisterEvent();
            PoolManager.Despawn(Player.gameObject);
        }
    }
    
    //跳转到家
    public event Action ActionOnEnterHome;
    public event Action ActionOnBackToWorld;
    /// <summary>
    /// Saves before tearing anything down, then despawns the player and resets actors. lastScene is
    /// read before the load starts, so BackToWorld returns to the scene left here; the callback
    /// rebuilds references, UI and player, and only then raises ActionOnEnterHome.
    /// </summary>
    public async void GoToHome()
    {
        SaveData();
        SDKManager.LogEvent(PointName.EnterHome);
        //禁用部分功能
        SingletonMono<GameManager>.Instance.HidePlayer();
        
        SingletonMono<GameManager>.Instance.ActorManager.Reset();


        lastScene = SceneManager.GetActiveScene().name;
        var load = await UIManager.getInstance.Open<UILoadingView>();
        load.LoadSceneAsync("Home", async () =>
        {
            //载入玩家
            SingletonMono<GameManager>.Instance.ReloadRefrence();
            await UIManager.getInstance.Open<UIGamePlayView>();
            await InitPlayer();
            
            ActionOnEnterHome?.Invoke();

        }, null, true, true, true, 0f);
        
       

    }
    
    
    //从其他场景回到主场景
    public async void BackToWorld()
    {
        // Loads lastScene, which GoToHome records; if GoToHome has not run, lastScene is still
        // string.Empty. Otherwise it mirrors GoToHome, then raises ActionOnBackToWorld and turns
        // fog back on.
        SaveData();
        //禁用部分功能
        SingletonMono<GameManager>.Instance.HidePlayer();
        SingletonMono<GameManager>.Instance.ActorManager.Reset();
        var load = await UIManager.getInstance.Open<UILoadingView>();
        load.LoadSceneAsync( lastScene,async () =>
        {
            
            //载入玩家
            SingletonMono<GameManager>.Instance.ReloadRefrence();
            await UIManager.getInstance.Open<UIGamePlayView>();
            await InitPlayer();
            
            ActionOnBackToWorld?.Invoke();
            RenderSettings.fog = true;
            
        }, null, true, true, true, 0f);
        
        

    }

    /// <summary>
    /// Falls back to Camera.main when none is assigned, caches the scan effect and camera behaviour
    /// from that camera, and makes the camera follow the current player.
    /// </summary>
    private void InitCamera()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        _scanEffect = mainCamera.GetComponent<ScanEffect>();
        cameraBehaviour = mainCamera.GetComponent<FBasic_TPPCameraBehaviour>();
        cameraBehaviour.ToFollow = Player.transform;
    }

    //鹰眼技能
    public void SkillHawkeye()
    {
        //雷达效果
        _scanEffect.StartScan(() =>
        {
            // Runs when the radar scan finishes: it shows the mask and the alpha effect on all
            // actors, then (re)starts the timer that hides them.
            picCameraMask.SetActive(true);
            ActorManager.ShowAllAlphaEffect();
            // The reveal lasts 3 seconds from the end of the latest scan; an earlier timer is
            // cancelled.
            if (coroutineHawkeye != null)
            {
                StopCoroutine(coroutineHawkeye);
            }
            coroutineHawkeye = StartCoroutine(StopSkillHawkeye());
        });
    }

    private Coroutine coroutineHawkeye;

    /// <summary>
    /// After 3 seconds it hides the mask and removes the alpha effect.
    /// </summary>
    IEnumerator StopSkillHawkeye()
    {
        yield return new WaitForSeconds(3f);
        picCameraMask.SetActive(false);
        ActorManager.CloseAllAlphaEffect();
    }

    #region  BOSS 区域
    public event Action<ActorComponent> ActionOnEnterBossAreaChanged;
    /// <summary>
    /// Only forwards the actor to listeners; nothing is stored here.
    /// </summary>
    public void SetEnterBossArea(ActorComponent enemy)
    {
       
        ActionOnEnterBossAreaChanged?.Invoke(enemy);
    }
    #endregion
    
    #region 选择了哪个 Enemy

        /// <summary>
        /// Update also writes this field directly through the out argument of the nearest-actor
        /// search, just before calling SetSelectEnemy.
        /// </summary>
        ActorComponent  nowSelectEnemy;
        public event Action<ActorComponent> ActionOnSelectEnemyChanged;

        /// <summary>
        /// 当前选中的敌人是谁
        /// </summary>
        public ActorComponent NowSelectEnemy
        {
            get { return nowSelectEnemy; }
        }

        /// <summary>
        /// A null enemy also detaches the decal from any parent before hiding it. The camera
        /// look-at target is set only while the lock is on, otherwise cleared. The event fires on
        /// every call, even when the same enemy is passed again.
        /// </summary>
        public void SetSelectEnemy(ActorComponent enemy)
        {
            nowSelectEnemy = enemy;
            if (nowSelectEnemy != null)
            {
                tranSelectDecal.gameObject.SetActive(true);
            }
            else
            {
                tranSelectDecal.parent = null;
                tranSelectDecal.gameObject.SetActive(false);
            }
            
            if (cameraBehaviour != null)
            {
                if (isLockCameraLook)
                {
                    cameraBehaviour.tranLookAt = nowSelectEnemy?.transform;
                }
                else
                {
                    cameraBehaviour.tranLookAt = null;

                }
            }
            ActionOnSelectEnemyChanged?.Invoke(nowSelectEnemy);
        }



        #endregion

        #region 选择了哪个 选中可口的的 Enemy

        ActorComponent nowEatSelectEnemy;
        public event Action<ActorComponent> ActionOnEatSelectEnemyChanged;

        /// <summary>
        /// 当前选中的敌人是谁
        /// </summary>
        public ActorComponent NowEatSelectEnemy
        {
            get { return nowEatSelectEnemy; }
        }
        
        #endregion

        #region 游戏是否暂停

        /// <summary>
        /// Changed only through IsGamePause, so the change event fires from one place.
        /// </summary>
        bool isGamePause=false;
        public event Action<bool> ActionOnGamePasueChanged;

        public bool IsGamePause
        {
            get { return isGamePause; }
            set
            {
                // Raises the event only on a real change: setting true twice in a row fires it
                // once.
                if (value != isGamePause)
                {
                    isGamePause = value;
                    ActionOnGamePasueChanged?.Invoke(isGamePause);
                }
            } 
        }
        #endregion
        
        /// <summary>
        ///  当选中可以吃的Enemy
        /// </summary>
        public void SetSelectEatEnemy(ActorComponent enemy)
        {
            // Raises the change event even when the value is null, so listeners also learn that
            // the eat target has been lost.
            nowEatSelectEnemy = enemy;
            ActionOnEatSelectEnemyChanged?.Invoke(enemy);
        }
        
        /// <summary>
        /// 是否锁定镜头朝向选中敌人
        /// </summary>
        private bool isLockCameraLook = false;
        /// <summary>
        /// Re-applies the current selection so the camera look-at target updates at once; this also
        /// raises ActionOnSelectEnemyChanged again with the same enemy.
        /// </summary>
        public void LockCameraLook(bool isEnable)
        {
            isLockCameraLook = isEnable;
            //设置敌人是要设置相机
            SetSelectEnemy(nowSelectEnemy);
        }


        /// <summary>
        /// 增加玩家经验
        /// </summary>
        /// <param name="mValue"></param>
        public void AddPlayerExp(int mValue)
        {
            // Does nothing without a player; otherwise it adds the experience as a reward and
            // shows a tip such as "经验+30" for 30.
            if (Player != null)
            {
                Player.Actor.OnAddExp(mValue,AddExpType.Reward); 
                PopupBoxManager.ShowTip(string.Format("经验+{0}",mValue));
            }
        }

        public event Action<int,int,int> ActionOnAddRes;
        /// <summary>
        /// 添加资源
        /// </summary>
        /// <param name="dicRes">资源类型 数值</param>
        /// <param name="isShowTip">是否显示跳字</param>
        public void AddResList(Dictionary<int,(int,int)> dicRes,bool isShowTip=false)
        {

            // Item1 is the amount for gold, experience and skill points, and Item2 is the id for
            // accessories, home enemies and skins; for example {Gold: (100, 0)} adds 100 gold and
            // then raises ActionOnAddRes(Gold, 100, 0). Only gold shows a tip, and keys with no
            // case only raise the event.
            foreach (var item in dicRes)
            {
                switch ((GameItemType)item.Key)
                {
                    case GameItemType.Gold:
                        GameData.AddGold(item.Value.Item1);
                        if (isShowTip)
                        {
                            ShowResTip(((GameItemType)item.Key), item.Value.Item1);
                        }
                        break;
                    case GameItemType.Exp:
                        AddPlayerExp(item.Value.Item1);
                        break;
                    case GameItemType.SkillPower:
                        GameData.OnAddSkillPoint(item.Value.Item1);
                        break;
                    case GameItemType.ItemAccessories:
                        GameData.AddItemAccessories(item.Value.Item2);
                        break;
                    case GameItemType.Enemy:
                        GameData.AddHomeEnemy(item.Value.Item2);
                        break;
                    // Casts the player's actor to Actor_Player, so a player must be loaded when a
                    // skin is granted.
                    case GameItemType.Skin:
                        ((Actor_Player)Player.Actor).OnSkinUnlock(item.Value.Item2);
                        break;
                }
                //触发事件
                try
                {
                    // The try block keeps a throwing listener from stopping the loop, so the
                    // remaining resources are still added.
                    ActionOnAddRes?.Invoke(item.Key, item.Value.Item1, item.Value.Item2);
                }
                catch(Exception e)
                {
                    Debug.LogException(e);

                }
                
            }
            
        }
        
        /// <summary>
        /// 通知玩家
        /// </summary>
        public async void ShowResTip(GameItemType itemType,int mNum)
        {
            // Only gold gets a bonus: 500 for gold and 0 for any other type. The icon is awaited
            // before the popup opens, and the bonus is added only in the callback after the video.
            int addNum = 0;
            //观看视频
            if (itemType==GameItemType.Gold)
            {
                addNum = 500;
            }
            PopupBoxManager.Show(new PopupBoxData()
            {
                PopupBoxType = PopupBoxType.YesOrNo,
                title = "您获得了：",
                num = mNum,
                info =string.Format("是否额外获得{0}金币", addNum),
                icon = await GameData.GetGameItemPic(itemType),
                btnNoText = "不了,谢谢",
                btnYesText = "好的",
                btnYesEvent = (() =>
                {            
                     SDKManager.ShowVideo(ADTrigger.ItemGet, () =>
                    {
                        GameData.AddGold(addNum);//默认获得
                    });

                })
            });      
        }


        /// <summary>
        /// 开启弹窗 看完广告获得大量金币
        /// </summary>
        public async void AdAddGold()
        {
            // A fixed offer of 500 gold; the popup opens after the atlas loads, and the gold is
            // added only in the video callback.
            var spriteAtlas = await ResourcesManager.GetSpriteAtlas( "UIAtlas");
            PopupBoxManager.Show(new PopupBoxData()
            {
                PopupBoxType = PopupBoxType.YesOrNo,
                title = "提示",
                num = 500,
                icon = spriteAtlas.GetSprite("UI_MR_qiandao_05"),
                info = "观看视频获得一大笔金币",
                btnNoText = "不了，谢谢",
                btnYesText = "领取",
                btnYesEvent = (() =>
                {
                    SDKManager.ShowVideo(ADTrigger.AdAddGoldNum, () =>
                  {
                      GameManager.Instance.GameData.AddGold(500);//默认获得
                  });

                })
            });  
        }

        /// <summary>
        /// 每帧更新
        /// </summary>
        protected override void Update()
        {
            // Does nothing until a player exists. A tap on an Enemy-tagged collider within
            // rangeSelectEnemy replaces the current target; with no target, the nearest actor in
            // range is picked; a target farther than rangeSelectEnemy is dropped, so with the
            // default 5 an enemy at distance 6 is released.
            base.Update();
            if (Player==null)
            {
                return;
            }
            
            /****************选中相关判断*************/
            //触屏改变选中涉及目标
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out var hit))
                {
                    if (hit.collider.CompareTag("Enemy"))
                    {
                        if (Player!=null)
                        {
                            //判断
                            if (Vector3.Distance(hit.transform.position, Player.transform.position) <= rangeSelectEnemy)
                            {
                                SetSelectEnemy(hit.transform.GetComponent<ActorComponent>());
                            }
                        }
                    }
                }
            }

            //自动选中角色
            //选中
            if (nowSelectEnemy == null)
            {
                //检索最近的角色切换
                if(ActorManager.GetNearestDistanceActor(Player.transform,out nowSelectEnemy,rangeSelectEnemy))
                {
                    //如果找到目标
                    SetSelectEnemy(nowSelectEnemy);
                }
            }
            else
            {
                //获得距离
                if (Vector3.Distance(Player.transform.position, nowSelectEnemy.transform.position) > rangeSelectEnemy)
                {
                    SetSelectEnemy(null);
                }
            }
            //更新选中标记
            if (tranSelectDecal.gameObject.activeSelf)
            {
                if (nowSelectEnemy != null)
                {
                    Vector3 pos = nowSelectEnemy.transform.position;
                    // Keeps the decal above the target: an enemy at y = 2 with the default height
                    // of 5 puts the decal at y = 7.
                    tranSelectDecal.position = new Vector3(pos.x, pos.y + posYSelectDecal, pos.z);
                    
                }
                else
                {
                    // Hides a decal left visible after its target was cleared by other means.
                    tranSelectDecal.gameObject.SetActive(false);
                }
            }
            
            /****************Enemy吃相关判断*************/
            //检测最近可以吃的那个Enemy
            if (nowEatSelectEnemy == null)
            {
                //检索最近的角色切换
                if(ActorManager.GetNearestDistanceActor(Player.transform,out nowEatSelectEnemy,5f,180f,ActorType.Enemy,true))
                {
                    //如果找到捕食对象
                    SetSelectEatEnemy(nowEatSelectEnemy);
                }
            }
            else
            {
                //获得距离
                if (Vector3.Distance(Player.transform.position, nowEatSelectEnemy.transform.position) >rangeSelectEnemy)
                {
                    // The eat search above uses a fixed radius of 5, but the drop check here uses
                    // rangeSelectEnemy, so the two match only while that field keeps its default
                    // of 5.
                    SetSelectEatEnemy(null);
                }
            }

        }

        /// <summary>
        /// 玩家被击中
        /// </summary>
        /// <param name="attack"></param>
        public void OnActorHit( int attack,ActorComponent actor)
        {
            // Each of these relays raises its event only if it has subscribers; with none, the
            // call has no effect.
            ActionOnActorHit?.Invoke(attack,actor);
        }
        //角色抖动Tip提示
        public void OnTipEvent(ActorComponent actor,TipType tipType,int value)
        {
            ActionOnTipEvent?.Invoke(actor,tipType,value);
        }

        //打断捕食通知事件
        public void OnBreakEat()
        {
            ActionOnBreakEat?.Invoke();
        }
        
        public void CameraShake()
        {
            // Needs InitCamera to have run, since cameraBehaviour is null before the first player
            // is placed.
            cameraBehaviour.CameraShake();
        }

        //玩家升级了
        private void PlayerOnActionOnLevelUpEvent(int obj)
        {
            // Checks level unlocks before saving, so functions unlocked by this level-up are
            // included in the save.
            OnCheckFunctionUnlock(FunctionUnlockType.LevelUp);
            SaveData();
        }

        //检测一下功能解锁
        public void OnCheckFunctionUnlock(FunctionUnlockType unlockType,int guideID=-1)
        {
            // Guide unlocks match UnlockValue exactly against guideID. Level unlocks take every
            // listed entry with UnlockValue at or below the player's level, so at level 5 entries
            // for 3 and 5 unlock but not 6. Other unlock types do nothing here.
            var unLockList = DataModuleManger.GetDataModule<FunctionDataModule>().GetLockFunctionList(unlockType);
            if (unlockType == FunctionUnlockType.Guide)
            {
                for (int i = 0; i < unLockList.Count; i++)
                {
                    if (unLockList[i].DataTemp.UnlockValue==guideID)
                    {
                        GameData.UnlockFunction(unLockList[i].DataTemp.FunctionId);
                        ActionOnFunctionUnlock?.Invoke(unLockList[i].DataTemp.FunctionId);
                    }
                }
            }
            else if (unlockType == FunctionUnlockType.LevelUp)
            {
                //单纯的等级
                for (int i = 0; i < unLockList.Count; i++)
                {
                    if (unLockList[i].DataTemp.UnlockValue <= Player.Actor.Level)
                    {
                        GameData.UnlockFunction(unLockList[i].DataTemp.FunctionId);
                        ActionOnFunctionUnlock?.Invoke(unLockList[i].DataTemp.FunctionId);
                    }
                }
            }
        }
        
        /// <summary>
        /// Created in Awake after the skill data is loaded.
        /// </summary>
        public RedPointManager redPointManager { get; protected set; }
        
    }
