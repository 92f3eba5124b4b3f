/*
 * Declares the serializable row types that JsonUtility fills from each master file, each with a
 * wrapper that holds one list field. JsonUtility cannot read a bare top-level array, so each
 * file's array must sit under a field whose name matches the wrapper's list exactly. The
 * repositories load these wrappers and then keep only the rows.
 */
using System;
using System.Collections.Generic;

// Master rows as read from Resources/Masters/<Name>Masters.json; enums are stored as integers.

public enum KakoiSanType
{
    /// <summary>
    /// Stored values follow declaration order, so StageClear is 0, Buy is 1 and Week is 2.
    /// Reordering these members changes what existing files mean.
    /// </summary>
    StageClear,
    Buy,
    Week
}

/// <summary>
/// JsonUtility fills only public fields of classes marked Serializable, so these rows use fields
/// rather than properties.
/// </summary>
[Serializable]
public class KakoiSanMaster
{
    public int BattleId;
    public string Name;
    public KakoiSanType Type;
    public string PrefabName;
    public string ButtonName;
    public string AvatarName;
    public string Description;
}

[Serializable]
public class KakoiSanMasters
{
    public List<KakoiSanMaster> KakoiSanMasterList;
}

[Serializable]
public class StageMaster
{
    public int BattleId;
    public int StageId;
    public int Minutes;
    public int Seconds;
    public int GuideTime;
    public int KakoisanLife;
    public string BGPrefabName;
}

[Serializable]
public class StageMasters
{
    public List<StageMaster> StageMasterList;
}

[Serializable]
public class TipsMaster
{
    public int BattleId;
    public int StageId;
    public string PrefabName;
}

[Serializable]
public class TipsMasters
{
    public List<TipsMaster> TipsMasterList;
}

public enum MissionType
{
    IsClear,
    Combo,
    Time,
    RingOut
}

[Serializable]
public class MissionMaster
{
    public int BattleId;
    public int StageId;
    /// <summary>
    /// Serial orders the missions within a stage. MissionMasterCacheRepository sorts on it after
    /// battle and stage.
    /// </summary>
    public int Serial;
    public MissionType Type;
    public int Value;
    public string Desc;
}

[Serializable]
public class MissionMasters
{
    public List<MissionMaster> MissionMasterList;
}

public enum ShopItemType
{
    Avatar,
    KakoiSanStage,
    KakoiSanInfomation
}

[Serializable]
public class ShopItemMaster
{
    public int Id;
    public ShopItemType Type;
    public string Name;
    public string Desc;
    public int BattleId;
    public int DisplayOrder;
    public string PrefabName;
    public int Ryo;
    public string ImageName;
}

[Serializable]
public class ShopItemMasters
{
    public List<ShopItemMaster> ShopItemMasterList;
}

[Serializable]
public class BallMaster
{
    public int BattleId;
    public int StageId;
    public float X;
    public float Y;
    /// <summary>
    /// Read from an integer by declaration order, so 0 is left and 3 is Down.
    /// </summary>
    public Direction Direction;
    public float Speed;
    public float MaxSpeed;
    public float MinSpeed;
    public float OffSetBase;
    public float OffSetMax;
    public float BlockTimer;
}

[Serializable]
public class BallMasters
{
    public List<BallMaster> BallMasterList;
}

public enum BlockType
{
    /// <summary>
    /// Block's birth-state and break switches cover exactly these four values and throw for any
    /// other integer read from the file.
    /// </summary>
    Normal,
    Big,
    SpeedUp,
    Add
}

[Serializable]
public class BlockMaster
{
    /// <summary>
    /// Several rows may share a battle and stage pair, because BlockMasterCacheRepository returns
    /// every row that matches a pair.
    /// </summary>
    public int BattleId;
    public int StageId;
    public BlockType Type;
    public float X;
    public float Y;
    public int Life;
}

[Serializable]
public class BlockMasters
{
    public List<BlockMaster> BlockMasterList;
}

[Serializable]
public class KakoMaster
{
    public int BattleId;
    public int StageId;
    public float X;
    public float Y;
    public int Life;
    public bool UnBrakeble;
}

[Serializable]
public class KakoMasters
{
    public List<KakoMaster> KakoMasterList;
}
