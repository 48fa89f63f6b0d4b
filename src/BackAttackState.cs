/// <summary>
/// The weapon's back attack, whose shape is the weapon type's BackAttackData.
/// </summary>
public class BackAttackState : CharacterState
{
}
