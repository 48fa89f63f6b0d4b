using System;
using System.Xml.Serialization;

/// <summary>
/// String 테이블에 대한 테이블 데이터.
/// </summary>
[Serializable]
[XmlRootAttribute("String")]
public class StringProperty : BaseProperty
{
}
