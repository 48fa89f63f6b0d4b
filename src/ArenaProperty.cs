/*
 * Holds one Arena row, read from XML attributes into public fields that the properties wrap.
 * ArenaTable.GetArenaProperties gathers the rows sharing a Kind, in table order, so each row is
 * one wave of that kind.
 */
using System;
using System.Xml.Serialization;

/// <summary>
/// Arena 테이블에 대한 테이블 데이터: one wave of an arena kind, the stage it plays and its reward.
/// </summary>
[Serializable]
[XmlRootAttribute("Arena")]
public class ArenaProperty : BaseProperty
{
    public string kind;
    public int stageIndex;
    /// <summary>
    /// Stays "None" when a row leaves out RewardItem, since XmlSerializer sets only the attributes
    /// that are present.
    /// </summary>
    public string rewardItem = "None";
    public int minRewardGold;
    public int maxRewardGold;

    [XmlAttributeAttribute("Kind")]
    public string Kind
    {
        get { return kind; }
        set { kind = value; }
    }

    [XmlAttributeAttribute("StageIndex")]
    public int StageIndex
    {
        get { return stageIndex; }
        set { stageIndex = value; }
    }

    [XmlAttributeAttribute("RewardItem")]
    public string RewardItem
    {
        get { return rewardItem; }
        set { rewardItem = value; }
    }

    [XmlAttributeAttribute("MinRewardGold")]
    public int MinRewardGold
    {
        get { return minRewardGold; }
        set { minRewardGold = value; }
    }

    [XmlAttributeAttribute("MaxRewardGold")]
    public int MaxRewardGold
    {
        get { return maxRewardGold; }
        set { maxRewardGold = value; }
    }
}
