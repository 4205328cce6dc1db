// Shared constants (sound names, stamina, prices and item values).

public static class Comm
{
    //声音名 Resources/Sound/
    public const string SOUND_BG = "bg";                    //主界面背景音乐
    public const string SOUND_SCENEBG = "scene_bg";         //比赛背景音乐
    public const string SOUND_BEGIN = "begin";              //起跑前引擎
    public const string SOUND_MOTO = "moto";                //引擎
    public const string SOUND_ADD_SPEED = "add_speed";      //加速引擎
    public const string SOUND_BTN = "button";               //按钮
    public const string SOUND_COUNTDOWN = "countdown";      //倒数
    public const string SOUND_DIE = "die";                  //撞车
    public const string SOUND_REDUCE_SPEED = "brake";       //刹车
    public const string SOUND_ATTACK = "attack";            //攻击
    public const string SOUND_GOLD = "gold";                //金币
    public const string SOUND_SUCCESS = "success";           //胜利
    public const string SOUND_FAIL = "fail";                //失败
    public const string MUSIC_PICK = "pick";                //捡武器
    public const string MUSIC_PACKAGE = "package";          //礼物怪物
    public const string DAODAN_ATTACK = "missile_fire";     //发射导弹
    public const string DAODAN_BAOZHA = "missile_burst";    //导弹爆炸

    //体力
    public const int PHYSICAL_MAX = 10;          //体力上限
    /// <summary>
    /// A full refill from 0 to PHYSICAL_MAX takes 10 × 300 = 3000 seconds.
    /// </summary>
    public const int PHYSICAL_ADD_TIME = 300;    //恢复一点体力的秒数
    /// <summary>
    /// SceneState.End gives these points back unless the race is won in the top three.
    /// </summary>
    public const int PHYSICAL_REDUCE = 2;        //一场比赛消耗的体力

    public const int LOCK_NEED_GOLD = 300;      //金币解锁关卡

    // 道具，与 UIPublicWin.m_strItemName 前六项同序：导弹、技巧手套、开局冲刺、双倍气缸、爆发增速、润滑套件
    public static int[] ITEM_PRICE = new int[] { 100, 50, 50, 80, 100, 80 };
    // 导弹（不用）、武器拾取碰撞盒倍数、冲刺秒数、氮气上限倍数、最大速度加成、加速度加成
    public static float[] ITEM_ATTRIBUTE = new float[] { 1f, 1.5f, 3f, 2f, 2f, 2f };

    public const float MISSLEATTACKDIS = 120f;  //导弹最远飞行距离

    /// <summary>
    /// 比赛中使用的道具，值为道具下标
    /// </summary>
    public enum SceneItemType
    {
        /// <summary>
        /// Values index ITEM_PRICE and ITEM_ATTRIBUTE. For example, ENUM_ITEM_N2O = 3 gives price
        /// 80 and factor 2. Indexes 0 and 1 have no member here.
        /// </summary>
        ENUM_ITEN_ADDSTARTPLAYER = 2,       //开局冲刺
        ENUM_ITEM_N2O = 3,                  //双倍气缸
        ENUM_ITEN_ADDPLAYER = 4,            //爆发增速
        ENUM_ITEM_STARTACCELERATION = 5,    //润滑套件
    }
}
