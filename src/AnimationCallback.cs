/*
 * Receives animation events on a model object whose parent holds the character's components, and
 * turns them into gameplay actions. The damage methods take damage data from whichever of the
 * attack or back-attack states is enabled and compute damage from the character. They then spawn a
 * trigger shape under the parent, mark the attack as landed and detach the attack effects of
 * equipped items. The other handlers forward skill events, play effects and sounds, or destroy the
 * model or its parent.
 */
using UnityEngine;

public class AnimationCallback : MonoBehaviour
{
    /// <summary>
    /// Receiver for SendCallbackMessage; while it is null, messages are dropped without error.
    /// </summary>
    Component m_callbackTarget;
    public Component CallbackTarget
    {
        get { return m_callbackTarget; }
        set { m_callbackTarget = value; }
    }

    public void SendCallbackMessage(string message)
    {
        if (null == m_callbackTarget)
            return;
        m_callbackTarget.SendMessage(message);
    }

    // 데미지박스 생성
    public void SpawnDamageShape(float offset)
    {
        GameObject root = transform.parent.gameObject;
        Character character = root.GetComponent<Character>();
        if( null == character )
        {
            Debug.Log("GameObject hasn't Character Component..!");
            return;
        }

        // Both states are dereferenced without null checks, so the root is expected to carry both
        // components.
        AttackState attackState = root.GetComponent<AttackState>();    
        BackAttackState backAttackState = root.GetComponent<BackAttackState>();
        if( !attackState.enabled && !backAttackState.enabled )
        {
            return;
        }

        DamageData damageData = new DamageData();
        // The attack state wins when both are enabled. Combo damage comes from the weapon-type
        // table, indexed by the current combo count, while a back attack uses the weapon's single
        // back-attack entry.
        if( attackState.enabled )
        {
            damageData = WeaponTypeTable.GetDamageData( character.WeaponTypeProperty.Name, attackState.CurrentComboCount );
        }
        else if( backAttackState.enabled )
        {
            damageData = character.WeaponTypeProperty.BackAttackData;
        }

        
        float damage = GameUtil.GetDamage( character, damageData.ratio );
        // The trigger shape is parented to the character root and sized from the bounds of the
        // character's collider.
        TriggerShape shape = GameObjectGenerator.Instance.GenerateTriggerShape( transform.parent, damageData.shape, character.Collider.bounds.size, damage );

        // Flags the current attack as having dealt its hit.
        attackState.IsAttacked = true;

        // Empty slots are skipped; every equipped item stops the attack effect that
        // PlayAttackEffect started.
        foreach( EquipSlot slot in character.m_equipSlots )
        {
            if( null == slot.item )
                continue;
            slot.item.DetachAttackEffect();
        }
    }


    public void SpawnDamageShapeWithIndex( int index )
    {
        GameObject root = transform.parent.gameObject;
        Character character = root.GetComponent<Character>();
        if( null == character )
        {
            Debug.Log("GameObject hasn't Character Component..!");
            return;
        }

        AttackState attackState = root.GetComponent<AttackState>();    
        BackAttackState backAttackState = root.GetComponent<BackAttackState>();
        if( !attackState.enabled && !backAttackState.enabled )
        {
            return;
        }

        DamageData damageData = new DamageData();
        if( attackState.enabled )
        {
            damageData = WeaponTypeTable.GetDamageData( character.WeaponTypeProperty.Name, attackState.CurrentComboCount );
        }
        else if( backAttackState.enabled )
        {
            damageData = character.WeaponTypeProperty.BackAttackData;
        }


        // Selects a numbered variant of the shape; for example, shape "Slash" with index 2 spawns
        // "Slash_2".
        string name = string.Format( "{0}_{1}", damageData.shape, index );
        float damage = GameUtil.GetDamage( character, damageData.ratio );
        TriggerShape shape = GameObjectGenerator.Instance.GenerateTriggerShape( transform.parent, name, character.Collider.bounds.size, damage );

        attackState.IsAttacked = true;

        foreach( EquipSlot slot in character.m_equipSlots )
        {
            if( null == slot.item )
                continue;
            slot.item.DetachAttackEffect();
        }
    }

    // 데미지박스 드랍
    public void DropDamageBox(float offset)
    {
        GameObject root = transform.parent.gameObject;
        Character character = root.GetComponent<Character>();
        if( null == character )
        {
            Debug.Log("GameObject hasn't Character Component..!");
            return;
        }

        AttackState attackState = root.GetComponent<AttackState>();
        if( !attackState.enabled )
        {
            return;
        }

        WeaponTypeProperty weaponTypeProperty = character.WeaponTypeProperty;
        DamageData damageData = new DamageData();
        if( attackState.enabled )
        {
            damageData = WeaponTypeTable.GetDamageData( weaponTypeProperty.Name, attackState.CurrentComboCount );
        }

        float damage = GameUtil.GetDamage( character, damageData.ratio );
        // Unlike SpawnDamageShape, the shape gets a zero size, IsAttacked is not set and attack
        // effects stay attached.
        TriggerShape shape = GameObjectGenerator.Instance.GenerateTriggerShape( transform.parent, damageData.shape, Vector3.zero, damage );
    }


    public void DoSkillEvent( int userParameter )
    {
        GameObject root = transform.parent.gameObject;
        Character character = root.GetComponent<Character>();
        if( null == character )
        {
            Debug.Log("GameObject hasn't Character Component..!");
            return;
        }

        SkillState skillState = root.GetComponent<SkillState>();
        if( !skillState.enabled )
        {
            return;
        }

        // The integer from the animation event is passed on unchanged for the skill state to
        // interpret.
        skillState.DoEvent( userParameter );

    }


    public void PlayAttackEffect()
    {
        GameObject root = transform.parent.gameObject;
        Character character = root.GetComponent<Character>();
        foreach( EquipSlot slot in character.m_equipSlots )
        {
            if( null == slot.item )
                continue;
            slot.item.PlayAttackEffect();
        }
    }


    public void PlayEffect( string effectName )
    {
        GameObject prefab = ResourceManager.Instance.RetrieveEffect(effectName);
        GameObject effect = (GameObject)Instantiate( prefab );
        // Restores the prefab's name, which Instantiate would otherwise suffix with "(Clone)".
        effect.name = prefab.name;
    }


    public void PlaySound( string soundName )
    {
        SoundManager.Instance.PlaySound( soundName );
    }


    /// <summary>
    /// Destroys only this model object; DestroySelfWithParent destroys the root, and with it this
    /// object too.
    /// </summary>
    public void DestroySelf()
    {
        Destroy( gameObject );
    }

    public void DestroySelfWithParent()
    {
        GameObject root = transform.parent.gameObject;
        Destroy( root );
    }
}
