/*
 * Accumulates the stat bonuses of active buffs. Combine adds a buff's four values and Seperate
 * subtracts the same four, so pairing the two calls for one buff restores the previous totals.
 */
using System;

[Serializable]
public class AdditionalStatus
{
    public float attackPower;
    public float attackRatio;
    public float defenceRatio;
    public float criticalRatio;

    public void Combine( BuffProperty rhs )
    {
        this.attackPower += rhs.AttackPower;
        this.attackRatio += rhs.AttackRatio;
        this.criticalRatio += rhs.CriticalRatio;
        this.defenceRatio += rhs.DefenceRatio;
    }

    public void Seperate( BuffProperty rhs )
    {
        this.attackPower -= rhs.AttackPower;
        this.attackRatio -= rhs.AttackRatio;
        this.criticalRatio -= rhs.CriticalRatio;
        this.defenceRatio -= rhs.DefenceRatio;
    }
}
