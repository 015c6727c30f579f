using UnityEngine;

// 枚举管理

public class TypeManager
{
    /// <summary>
    /// Sole type id constant here; other id meanings are not defined in this file.
    /// </summary>
    public const int TYPEID_PARAMTYPE = 1;

    //道具类型
    public enum ItemType
    {
        /// <summary>
        /// Explicit values are kept stable, so new kinds must be appended rather than inserted.
        /// </summary>
        Item_None = 0,
        Item_Coin = 1,
        Item_Energy = 2,
        Item_Fragment = 3,
        Item_Continue = 4,  //续命道具
        Item_respawn = 5,  //复活
        Item_energyNoCost = 6,    //不消耗体力
        Item_onekeyUpgrade = 7,   //一键升级
        Item_char = 8,  //角色激活码
        Item_pet = 9,   //宠物
        Item_talent = 10, //天赋
        Item_charTrial = 11, //角色试用卷
        Item_taskRefreshTimeReduce = 12, //任务刷新时间减少
    }

    //礼包类型
    public enum PurchaseType
    {
        Purchase_None = 0,  //不存在
        Purchase_Gift = 1,  //礼包
        Purchase_Item = 2,  //道具
        Purchase_Coin = 3,  //银币
        Purchase_UpgradePack = 4,   //一键升级礼包
    }

    //成就类型
    public enum AchievementType
    {
        /// <summary>
        /// Achievements are numbered from zero, unlike items and purchases which reserve zero for
        /// none.
        /// </summary>
        Achieve_OwnCharCount = 0,   //拥有指定品质角色数量
        Achieve_SingleStageFirstWin = 1,    //指定单兵关卡通关
        Achieve_PlayerLevel = 2,    //玩家等级
        Achieve_StatsUpgradeCount = 3,  //玩家升级次数
        Achieve_MultiFloorUnlock = 4,   //解锁多人关卡
        Achieve_StageWinSum = 5,    //击败敌人
        Achieve_EnemyKillCount = 6, //杀怪数
        Achieve_WatchAdvert = 7,    //看广告
        Achieve_PetUpgradeCount = 8,    //宠物升级次数
        Achieve_OpenTimeBoxCount = 9,   //时间箱开启次数
        Achieve_FinishTaskCount = 10,   //完成任务
        Achieve_FinishALLDailyTask = 11, //完成所有日常任务
        Achieve_LoginDuringHodidays = 12, //假期期间登录

        Achieve_SingleStageWinSum = 13,    //单人关卡获胜次数
        Achieve_MultiStageWinSum = 14,    //双人关卡胜利次数
    }

    //引导触发器类型
    public enum GuideTriggerType
    {
        /// <summary>
        /// Value 2 marks an additional guide, outside the normal state-change and chain triggers.
        /// </summary>
        Trigger_GameStateChange = 0,    //游戏状态切换
        Trigger_LastGuideFinish = 1,    //前一引导结束
        Trigger_Temp = 2,   //额外引导
    }

    //关卡类型
    public enum FloorType { Floor_Single, Floor_Multi }

    //龙箱类型
    public enum BoxType
    {
        Box_None = 0,
        Box_Time_Simple = 1,    //时间箱子
        Box_Time_Great = 2,
        Box_Free = 3,   //兑换中心的免费龙箱
        Box_Coin = 4,   //银币龙箱
    }


    #region paramType
    public enum paramType
    {
        /// <summary>
        /// Zero reserves no parameter; real stats start at 1.
        /// </summary>
        Param_None = 0,
        Param_Life = 1,
        Param_Attack = 2,
        Param_Armor = 3,
        Param_AttackSpeed = 4,
        Param_BulletSpeed = 5,
        Param_WeaponDamage = 6,
        Param_WeaponCoolDown = 7,
        Param_ChargeDamage = 8,
        Param_HealEffect = 9,
        Param_PickupRange = 10,
        Param_WeaponDefaultCount = 11,
        Param_ChargeTime = 12,
        Param_ItemExtraCoins = 13,
        Param_ClearDamage = 14,
        Param_HealEffectToOthers = 15,
        Param_BossCoins = 16,
        Param_ExpAddition = 17,
        Param_TaskCoolDown = 18,
        Param_EnergyCoolDown = 19,
        Param_FragmentAddition = 20,

    }

    #endregion paramType

    //任务类型
    public enum TaskType
    {
        /// <summary>
        /// Implicit numbering puts Task_None last at 3, so inserting before it shifts every later
        /// value.
        /// </summary>
        Task_NoDamage,   //无损杀敌
        Task_KillEnermy,  //杀敌
        Task_PassLevel,   //过关
        Task_None,    //无
    }

    //系统类别
    public enum SystemType
    {
        /// <summary>
        /// Implicit values 0 to 3 follow declaration order.
        /// </summary>
        Sys_Task,
        Sys_Talent,
        Sys_Box,
        Sys_Pet,
    }

    //游戏状态
    public enum GameStateType
    {
        /// <summary>
        /// Explicit values keep states stable when entries are reordered; new states go at the end
        /// after 24.
        /// </summary>
        ST_LOGIN = 0, 
        ST_TITLE = 1,   //龙宫
        ST_STAGESELECT = 2, //地图选择
        ST_CHARSELECT = 3,  //战士选择
        ST_PETSELECT = 4,   //宠物选择
        ST_TALENTSELECT = 5,    //技能选择
        ST_BOXSELECT = 6,   //龙箱选择
        ST_LOBBY = 7,   //双人房间
        ST_FLYOUT = 8,  //飞行动画
        ST_READY = 9,   //开场倒计时
        ST_GAME = 10,    //游戏
        ST_GAMEOVER = 11,    //游戏结束动画
        ST_STAGECLEAR = 12,  //过关动画
        ST_END = 13,    //结算
        ST_DISCONNECT = 14,    //打开连接中状态
        ST_DISCONNECTLOBBY = 15,    //断开网络
        ST_LEAVEGAMEMULTI = 16,    //中途退出游戏
        ST_SELECT = 17, //选择
        ST_OPTIONS = 18,    //系统设置
        ST_SHOP = 19,   //商城界面
        ST_HELP = 20,   //帮助
        ST_QRCode = 21, //微信二维码
        ST_RANKING = 22,    //排行榜
        ST_COUNTRY = 23,    //国家选择
        ST_MULTI = 24,    //多人游戏的预备匹配界面
    }



}
