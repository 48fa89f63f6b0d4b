using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The characters of the play screen it sits on; characters join it when they are initialized.
/// </summary>
public class World : MonoBehaviour
{
    private static World s_instance;

    public List<Character> m_characterList = new List<Character>();

    public static World Instance
    {
        get { return s_instance; }
    }

    public void Awake()
    {
        s_instance = this;
    }

    /// <summary>
    /// Puts every active character of the layer into the state.
    /// </summary>
    public void SetState(string layerName, StateGroupType group, StateType type)
    {
        int layer = LayerMask.NameToLayer(layerName);
        foreach (Character character in m_characterList)
        {
            if (character.gameObject.active && layer == character.gameObject.layer)
                character.StateManager.EnableState(group, type);
        }
    }

    public void RemoveAllNoneActiveCharacter()
    {
        m_characterList.RemoveAll(rhs => null == rhs || !rhs.gameObject.active);
    }
}
