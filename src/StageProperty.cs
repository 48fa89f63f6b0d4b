using System;
using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Stage 테이블에 대한 테이블 데이터. Events and the boss are "None" when the stage has none; ClearEvent is
/// sent to the screen when the stage is clear.
/// </summary>
[Serializable]
[XmlRootAttribute("Stage")]
public class StageProperty : BaseProperty
{
    public string openingEvent = "None";
    public string clearEvent = "None";
    public string bgm;
    public string endingBGM;
    public string boss = "None";
    List<StageWaveProperty> waves = new List<StageWaveProperty>();

    [XmlAttributeAttribute("OpeningEvent")]
    public string OpeningEvent
    {
        get { return openingEvent; }
        set { openingEvent = value; }
    }

    [XmlAttributeAttribute("ClearEvent")]
    public string ClearEvent
    {
        get { return clearEvent; }
        set { clearEvent = value; }
    }

    [XmlAttributeAttribute("BGM")]
    public string BGM
    {
        get { return bgm; }
        set { bgm = value; }
    }

    [XmlAttributeAttribute("EndingBGM")]
    public string EndingBGM
    {
        get { return endingBGM; }
        set { endingBGM = value; }
    }

    [XmlAttributeAttribute("Boss")]
    public string Boss
    {
        get { return boss; }
        set { boss = value; }
    }

    [XmlElement("Wave")]
    public List<StageWaveProperty> Waves
    {
        get { return waves; }
    }

    public int GetWaveCount()
    {
        return waves.Count;
    }

    /// <summary>
    /// Adds each monster kind of the waves to the list once (the boss is not included).
    /// </summary>
    public void GetMonsterKindListNotDuplicate(ref List<string> list)
    {
        foreach (StageWaveProperty wave in waves)
        {
            if (!list.Contains(wave.Monster)) list.Add(wave.Monster);
        }
    }
}
