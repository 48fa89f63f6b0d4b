/// <summary>
/// Puts on the next weapon of the slots while its clip plays.
/// </summary>
public class ChangeWeaponState : CharacterState
{
    public override void OnEnable()
    {
        base.OnEnable();
        m_character.EquipNextWeapon();
    }
}
