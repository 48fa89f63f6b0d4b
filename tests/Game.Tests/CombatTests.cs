/*
 * Runs the game's combat scenes inside the test host. Fight starts the game, switches to game
 * play, clears generated objects and sets a 960 by 640 map, then wires a VirtualInput to a
 * VirtualInputController and binds a Knight built from the save to it. Tests either press the
 * controller or call StateController directly. They advance time with Host.Step for one frame or
 * Host.Run for seconds, then check states through IsIn, stats, save values and objects found by
 * name. The fields are only set by Fight, so each test calls it first.
 */
using System;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    /// <summary>
    /// These three fields are null until Fight runs, and each Fight call replaces them.
    /// </summary>
    Main m_main;
    StageManager m_stage;
    VirtualInputController m_controller;

    // The play screen's parts (World, StageManager, a 960 x 640 map) and the player's virtual input.
    Character Fight()
    {
        m_main = StartGame();
        m_main.GoToGamePlay();
        // One frame runs after the scene change and before the generator is cleared, so the
        // clearing also removes whatever that frame generated.
        Host.Step();
        GameObjectGenerator.Instance.Clear();
        // The knight is later placed at the middle of this rect (x 480, z 320), and the movement
        // test expects it to stop at the rect's right edge.
        MapSize.mapRect = new Rect(0, 0, 960, 640);
        GameObject screen = new GameObject("GamePlay");
        screen.AddComponent<World>();
        m_stage = screen.AddComponent<StageManager>();
        // The stage component exists so that tests can set DropGold, but it is left disabled.
        m_stage.enabled = false;

        GameObject playerInput = new GameObject("PlayerInput1");
        VirtualInput input = playerInput.AddComponent<VirtualInput>();
        // Adds one state per InputStateType value; Horizontal and Vertical are the only states
        // left non-volatile.
        foreach (InputStateType type in Enum.GetValues(typeof(InputStateType)))
        {
            VirtualInputState state = new VirtualInputState();
            state.type = type;
            state.isVolatile = InputStateType.Horizontal != type && InputStateType.Vertical != type;
            input.m_inputStateList.Add(state);
        }
        m_controller = playerInput.AddComponent<VirtualInputController>();
        m_controller.m_controlledVirtualInput = input;

        Character knight = GameObjectGenerator.Instance.GenerateCharacter("Knight");
        // The save is passed in so the knight takes its items and HP from it; the first test
        // checks the name "User" and the Friendly side.
        knight.Initialize(m_main.SaveProperty, "User", LayerMask.NameToLayer("Friendly"));
        knight.transform.position = new Vector3(480, 0, 320);
        // This binds the knight to the input driven by m_controller; the movement test undoes it
        // with Disconnect.
        knight.GetComponent<StateController>().ConnectToVirtualInput(input);
        // One frame runs before the knight is returned, so tests begin after its first update.
        Host.Step();
        return knight;
    }

    // A monster made as the stage makes them, standing still unless the test wants its AI.
    Character Monster(string kind, float x, bool ai)
    {
        Character monster = GameObjectGenerator.Instance.GenerateCharacter(kind);
        // Monsters get no save, are named after their kind and go on the Hostile layer, which
        // World.SetState later targets.
        monster.Initialize(null, kind, LayerMask.NameToLayer("Hostile"));
        // Monsters stand on the knight's z line, so an x of 520 puts one 40 units to the knight's
        // right.
        monster.transform.position = new Vector3(x, 0, 320);
        if (!ai) monster.DisableAI();
        return monster;
    }

    static bool IsIn(Character character, StateType type)
    {
        // Only the Character state group is checked; AI states are read through StateManager
        // directly.
        return character.StateManager.IsEnable(StateGroupType.Character, type);
    }

    [Fact]
    public void KnightFromTheSave_WearsItsItems_AndStatsFollowWhatIsWorn()
    {
        Character knight = Fight();
        SaveProperty save = m_main.SaveProperty;
        ItemProperty helmet = Table<ItemProperty>.GetProperty(save.Helmet.Value);
        ItemProperty chest = Table<ItemProperty>.GetProperty(save.Chest.Value);
        ItemProperty weapon = Table<ItemProperty>.GetProperty(save.WeaponsInSlot[0].Value);
        CharacterProperty row = Table<CharacterProperty>.GetProperty("Knight");

        // Slot order is helmet, chest, weapon; later steps use index 0 for the helmet and index 2
        // for the weapon.
        Assert.Equal(new[] { helmet.ID, chest.ID, weapon.ID }, knight.m_equipSlots.ConvertAll(slot => slot.item.ItemID).ToArray());
        // Max HP is base HP times one plus the armour ratios; for example, base 100 with ratios
        // 0.1 and 0.1 gives 120.
        Assert.Equal(row.HP * (1 + helmet.HPRatio + chest.HPRatio), knight.MaxHP.Value, 3);
        // The knight's HP is the save's own property object, so damage in play changes the save
        // directly.
        Assert.Same(save.HP, knight.HP);
        // Only the weapon's ratio raises attack; the detach step below checks that without a
        // weapon it falls back to the row's base.
        Assert.Equal(row.AttackPower * (1 + weapon.AttackRatio), knight.AttackPower.Value, 3);
        Assert.Equal(weapon.Kind.ToString(), knight.WeaponTypeProperty.Name);
        Assert.Equal(save.MaxSP.Value, knight.SkillPoint.Value);
        Assert.Equal("User", knight.name);
        Assert.Contains(knight, World.Instance.m_characterList);
        Assert.True(IsIn(knight, StateType.Idle));

        // The helmet's bones are mapped onto the knight's skeleton.
        Item worn = knight.m_equipSlots[0].item;
        Assert.Equal("Bip01 Head", worn.GetSkinnedMesh().bones[0].name);
        Assert.Same(knight.CharacterBase.transform, worn.GetSkinnedMesh().bones[0].parent.parent);

        // Another helmet replaces the worn one, which goes back to the pool; stats follow.
        ItemProperty helmet2 = Table<ItemProperty>.GetProperty("Helmet2");
        knight.EquipItem(helmet2.ID);
        Assert.Equal(helmet2.ID, knight.m_equipSlots[0].item.ItemID);
        // The replaced helmet is not destroyed: it is deactivated and moved under the ItemPool
        // object.
        Assert.False(worn.gameObject.active);
        Assert.Equal("ItemPool", worn.transform.parent.name);
        Assert.Equal(row.HP * (1 + helmet2.HPRatio + chest.HPRatio), knight.MaxHP.Value, 3);

        knight.DetachWeapon();
        Assert.Null(knight.m_equipSlots[2].item);
        Assert.Equal(row.AttackPower, knight.AttackPower.Value, 3);

        // The pooled helmet is worn again rather than made anew; a deactivated knight is reused.
        knight.EquipItem(helmet.ID);
        // Equipping the first helmet's ID again must return the very object that was pooled.
        Assert.Same(worn, knight.m_equipSlots[0].item);
        GameUtil.SetActiveGameObject(knight.gameObject, false);
        // With the knight inactive, the generator hands back that same object and reactivates it
        // instead of creating a new one.
        Assert.Same(knight, GameObjectGenerator.Instance.GenerateCharacter("Knight"));
        Assert.True(knight.gameObject.active);
    }

    [Fact]
    public void VirtualInput_MovesTheKnightAtItsSpeedInsideTheMap()
    {
        Character knight = Fight();

        // The arrow stays held until RightArrowUp, so the knight keeps moving through both runs.
        m_controller.RightArrowPressed();
        Host.Run(0.5f);
        Assert.True(IsIn(knight, StateType.Move));
        Assert.Equal(Direction.Right, knight.GetDirection());
        // Bounds imply a speed of 200 per second: after 0.5 s, x lies between 480 + 80 = 560 and
        // 481 + 100 = 581. The lower bound leaves 0.1 s for frames spent starting the move.
        Assert.InRange(knight.transform.position.x, 480 + 200 * 0.4f, 481 + 200 * 0.5f);

        Host.Run(3f);
        // Another 3 s would carry the knight 600 further, so it must be stopped with its
        // collider's half width inside x = 960.
        Assert.Equal(960 - knight.Collider.bounds.extents.x, knight.transform.position.x, 3);

        m_controller.RightArrowUp();
        m_controller.DownArrowPressed();
        Host.Run(0.5f);
        // Down lowers z at 150 per second: after 0.5 s, z lies between 319 - 75 = 244 and 320 - 60
        // = 260.
        Assert.InRange(knight.transform.position.z, 319 - 150 * 0.5f, 320 - 150 * 0.4f);
        m_controller.DownArrowUp();
        // Two frames pass after release before Idle is expected.
        Host.Step();
        Host.Step();
        Assert.True(IsIn(knight, StateType.Idle));

        // Once disconnected, input no longer reaches the knight.
        knight.GetComponent<StateController>().Disconnect();
        m_controller.LeftArrowPressed();
        Host.Run(0.5f);
        Assert.True(IsIn(knight, StateType.Idle));
    }

    [Fact]
    public void AttackCombo_SpawnsTheWeaponShapes_KillingAMonsterForItsGold()
    {
        Character knight = Fight();
        // Without AI the goblin stands still 40 units to the knight's right, inside the slash's
        // reach.
        Character goblin = Monster("Goblin", 520, false);
        SaveProperty save = m_main.SaveProperty;
        int gold = save.Gold.Value;
        int kills = save.TotalMonsterKillCount.Value;
        AttackState attack = knight.GetComponent<AttackState>();

        m_controller.Attack();
        // Within 0.35 s the first blow has landed and its damage shape object exists.
        Host.Run(0.35f);
        Assert.True(IsIn(knight, StateType.Attack));
        Assert.True(attack.IsAttacked);
        Assert.NotNull(GameObject.Find("TriggerShape"));
        // Slash: attack power x 1.0, less the goblin's defence (none).
        Assert.Equal(30 - knight.AttackPower.Value, goblin.HP.Value, 3);
        Assert.True(IsIn(goblin, StateType.Damaged));

        // Pressed after the blow hit, the next blow of the combo follows.
        m_controller.Attack();
        Host.Run(0.6f);
        // Taking the knight's attack as 22 (base 20 plus the sword's 10%, as the skill test
        // expects), the first slash leaves 8 HP. The second blow's 1.2 ratio gives 26.4, and HP
        // stops at 0 rather than going negative.
        Assert.Equal(2, attack.CurrentComboCount);
        Assert.Equal(0, goblin.HP.Value);
        Assert.True(IsIn(goblin, StateType.Dead));
        Assert.Equal(1, knight.MonsterKillCount.Value);
        Assert.Equal(kills + 1, save.TotalMonsterKillCount.Value);
        Assert.Equal(gold + 10, save.Gold.Value);
        // The total acquired gold is compared with 10 outright, so it starts at zero in this save.
        Assert.Equal(10, save.TotalAcquiredGold.Value);

        // After a further 1.2 s the dead goblin is deactivated, the shape is gone and the knight
        // is idle again.
        Host.Run(1.2f);
        Assert.False(goblin.gameObject.active);
        Assert.Null(GameObject.Find("TriggerShape"));
        Assert.True(IsIn(knight, StateType.Idle));
        // Inactive characters stay in World's list until this call removes them.
        World.Instance.RemoveAllNoneActiveCharacter();
        Assert.DoesNotContain(goblin, World.Instance.m_characterList);

        // Where the stage drops no gold, a kill counts but pays nothing.
        m_stage.DropGold = false;
        Character orc = Monster("Orc", 520, false);
        // At 1 HP the orc dies from the first blow, so one attack is enough to count a kill.
        orc.HP.Value = 1;
        m_controller.Attack();
        Host.Run(0.35f);
        Assert.Equal(2, knight.MonsterKillCount.Value);
        // The kill count went up to 2 while gold stayed at its value after the goblin.
        Assert.Equal(gold + 10, save.Gold.Value);
    }

    [Fact]
    public void Hits_SpareTheInvincibleAndTheOwnSide_AndKnockDownWhileReeling()
    {
        Character knight = Fight();
        Character goblin = Monster("Goblin", 520, false);
        Character orc = Monster("Orc", 520, false);

        // A back attack (BackSlash) hits behind the knight only.
        goblin.transform.position = new Vector3(440, 0, 320);
        orc.transform.position = new Vector3(440, 0, 320);
        // The invincible orc shares the goblin's spot, so the same blow reaches both; its HP must
        // stay at 60.
        orc.SetInvincible(true);
        float hp = knight.HP.Value;
        // StateController is called directly with a Down button state, bypassing the virtual
        // input.
        knight.GetComponent<StateController>().BackAttack(Down());
        Host.Run(0.35f);
        Assert.True(IsIn(knight, StateType.BackAttack));
        Assert.Equal(30 - knight.AttackPower.Value, goblin.HP.Value, 3);
        Assert.Equal(60, orc.HP.Value);
        // The knight's own blow must not hurt the knight.
        Assert.Equal(hp, knight.HP.Value);

        // A second hit while reeling knocks down.
        Host.Run(1f);
        // HP is reset so the two 5 point hits below can be counted exactly: 30 - 5 - 5 = 20, with
        // no reduction for defence.
        goblin.HP.Value = 30;
        knight.HP.Value = 50;
        goblin.Damage(knight, 5);
        goblin.Damage(knight, 5);
        // The first hit puts the goblin in Damaged; the second lands while it still reels and
        // turns it into SpecialDamaged.
        Assert.True(IsIn(goblin, StateType.SpecialDamaged));
        Assert.Equal(20, goblin.HP.Value, 3);

        // Avoiding makes the knight invincible while it lasts.
        knight.GetComponent<StateController>().Avoid(Down());
        Assert.True(knight.IsInvincible);
        // While the avoid lasts, 10 damage changes nothing.
        knight.Damage(goblin, 10);
        Assert.Equal(50, knight.HP.Value);
        Host.Run(0.5f);
        Assert.False(knight.IsInvincible);
        knight.Damage(goblin, 10);
        // Once the avoid is over, damage is cut by DefenceRatio; for example, a ratio of 0.2 takes
        // 10 down to 8, leaving 42.
        Assert.Equal(50 - 10 * (1 - knight.DefenceRatio.Value), knight.HP.Value, 3);
    }

    static VirtualInputState Down()
    {
        // The state carries only its button state, and is used to call StateController methods
        // directly.
        VirtualInputState state = new VirtualInputState();
        state.btnState = ButtonState.Down;
        return state;
    }

    [Fact]
    public void ChangeWeaponAndSkills_UseTheSlotsAndSpendSP()
    {
        SaveProperty save;
        Character knight = Fight();
        save = m_main.SaveProperty;
        // Axe2 joins the weapon slots after the sword, so ChangeWeapon below has an axe to move
        // to.
        save.AddWeaponInSlotByID(Table<ItemProperty>.GetProperty("Axe2").ID);
        int sp = knight.SkillPoint.Value;
        // At 600 the goblin stands 120 to the right, and the whirlwind still reaches it there.
        Character goblin = Monster("Goblin", 600, false);

        // The sword's first skill: a whirlwind shape for attack power x 2 around the knight.
        Assert.Equal("Whirlwind", knight.CurrentAvaliableSkills.Value[0].Name);
        m_controller.UseSkillSlot1();
        Host.Run(0.4f);
        Assert.True(IsIn(knight, StateType.Skill));
        // Whirlwind costs 2 SP.
        Assert.Equal(sp - 2, knight.SkillPoint.Value);
        Assert.NotNull(GameObject.Find("effect_whirlwind"));
        // Twice the knight's attack is 2 x 22 = 44, more than the goblin's 30 HP.
        Assert.Equal(0, goblin.HP.Value);

        // The second, by its ID as the skill slot sends it: a power up buff.
        Host.Run(0.6f);
        ReactionParameter press = new ReactionParameter();
        // A skill is chosen by its ID carried in parameter1, the same way a skill slot button
        // sends it.
        press.parameter1 = knight.CurrentAvaliableSkills.Value[1].ID;
        m_controller.UseSkill(press);
        Host.Run(0.4f);
        // The buff costs 1 more SP, making 3 in all.
        Assert.Equal(sp - 3, knight.SkillPoint.Value);
        // The bonuses add to a base of 20: 20 x (1 + 0.1 + 0.5) = 32.
        Assert.Equal(20 * (1 + 0.1f + 0.5f), knight.AttackPower.Value, 3);

        // Not enough SP: nothing happens.
        Host.Run(0.5f);
        // 1 SP is below the whirlwind's cost of 2, so the press must leave both state and SP
        // unchanged.
        knight.SkillPoint.Value = 1;
        m_controller.UseSkillSlot1();
        Host.Step();
        Host.Step();
        Assert.True(IsIn(knight, StateType.Idle));
        Assert.Equal(1, knight.SkillPoint.Value);

        // Change weapon puts on the next weapon of the slots.
        m_controller.ChangeWeapon();
        Host.Step();
        Host.Step();
        Assert.True(IsIn(knight, StateType.ChangeWeapon));
        Assert.Equal("Axe", knight.WeaponTypeProperty.Name);
        // The first skill follows the new weapon type, so the skill list changes with the weapon.
        Assert.Equal("PowerStrike2", knight.CurrentAvaliableSkills.Value[0].Name);
    }

    [Fact]
    public void MonsterAI_ApproachesAndAttacks_AndCanBeSwitchedOff()
    {
        // A fixed seed makes the AI's random choices the same on every run.
        UnityEngine.Random.seed = 7;
        Character knight = Fight();
        knight.HP.Value = knight.MaxHP.Value;
        // The goblin starts 320 units away with its AI running, in the AIIdle state.
        Character goblin = Monster("Goblin", 800, true);
        Assert.True(goblin.StateManager.IsEnable(StateGroupType.AI, StateType.AIIdle));

        Host.Run(10f);
        // After 10 s the goblin is expected within 80 units to the knight's right and to have hurt
        // it.
        Assert.InRange(goblin.transform.position.x, 480, 560);
        Assert.True(knight.HP.Value < knight.MaxHP.Value);

        // Switched off, the monster stands idle and the knight is left alone.
        GameUtil.DisableAI(goblin.StateManager);
        // With AI disabled, the AI group has no current state.
        Assert.Null(goblin.StateManager.GetCurrentState(StateGroupType.AI));
        float hp = knight.HP.Value;
        Host.Run(3f);
        Assert.True(IsIn(goblin, StateType.Idle));
        Assert.Equal(hp, knight.HP.Value);

        // A monster within reach along x but off the knight's line along z walks to it and hits.
        Character orc = Monster("Orc", 520, true);
        // The orc stands 55 off the knight's z line at x 520.
        orc.transform.position = new Vector3(520, 0, 375);
        Host.Run(8f);
        Assert.True(knight.HP.Value < hp);

        // World.SetState puts every character of a layer into a state.
        World.Instance.SetState("Hostile", StateGroupType.Character, StateType.SpecialDamaged);
        Assert.True(IsIn(goblin, StateType.SpecialDamaged));
        // SetState reaches only the Hostile layer, so the Friendly knight is untouched.
        Assert.False(IsIn(knight, StateType.SpecialDamaged));

        GameUtil.EnableAI(goblin.StateManager);
        Assert.True(goblin.StateManager.IsEnable(StateGroupType.AI, StateType.AIIdle));
        // Re-enabling the AI brings back AIIdle and also returns the goblin from SpecialDamaged to
        // Idle.
        Assert.True(IsIn(goblin, StateType.Idle));
    }

    [Fact]
    public void Buffs_CombineOnce_ExpireAndFirePeriodically()
    {
        Character knight = Fight();
        BuffManager buffs = knight.GetComponent<BuffManager>();
        float attack = knight.AttackPower.Value;

        buffs.AddBuff("PowerUp");
        Host.Run(5f);
        // A second PowerUp 5 s after the first must not stack: the bonus stays at one 50% of the
        // base 20, which is +10.
        buffs.AddBuff("PowerUp");
        Assert.Equal(20 * 0.5f + attack, knight.AttackPower.Value, 3);
        Host.Run(8f);
        // At 13 s after the first PowerUp the bonus still holds; by 16 s it is gone.
        Assert.Equal(20 * 0.5f + attack, knight.AttackPower.Value, 3);
        Host.Run(3f);
        Assert.Equal(attack, knight.AttackPower.Value, 3);

        // Regeneration gives 5 HP a second for its 5 seconds.
        knight.HP.Value = 50;
        buffs.AddBuff("Regeneration");
        Host.Run(2.5f);
        // Two ticks of 5 by 2.5 s take HP from 50 to 60.
        Assert.Equal(60, knight.HP.Value);
        Host.Run(3f);
        float healed = knight.HP.Value;
        // All five ticks would give 75; the range allows for where the last tick falls in time.
        Assert.InRange(healed, 70, 75);
        Host.Run(2f);
        // After the buff ends, HP no longer changes.
        Assert.Equal(healed, knight.HP.Value);

        buffs.AddBuff("NoSuchBuff");
        // An unknown buff name is logged rather than thrown.
        Assert.Contains("Invalid BuffName NoSuchBuff", Host.Log);
    }

    [Fact]
    public void AnimationCallbacks_PlayEffectsAndDestroy_ButSpawnNoShapeOutsideAnAttack()
    {
        Character knight = Fight();
        AnimationCallback callback = knight.CharacterBase.GetComponent<AnimationCallback>();

        callback.SpawnDamageShape(0);
        // Outside an attack, this call must create no TriggerShape.
        Assert.Null(GameObject.Find("TriggerShape"));

        callback.PlayEffect("effect_whirlwind");
        Assert.NotNull(GameObject.Find("effect_whirlwind"));

        callback.DestroySelfWithParent();
        Host.Step();
        // After a frame the knight reference compares equal to null, as a destroyed Unity object
        // does.
        Assert.True(null == knight);
    }

    [Fact]
    public void HUD_CameraFollows_StickPushesTheAxes_SkillSlotSendsSkillIDs()
    {
        Character knight = Fight();
        CameraScroll camera = new GameObject("Camera").AddComponent<CameraScroll>();
        camera.SetTargetAtOnce(knight.CharacterBase.transform);
        // SetTargetAtOnce moves the camera onto the target at once, without easing.
        Assert.Equal(480, camera.transform.position.x);
        knight.transform.position = new Vector3(600, 0, 320);
        Host.Run(3f);
        // The camera follows the knight's move to x 600 over 3 s, to zero decimal places.
        Assert.Equal(600, camera.transform.position.x, 0);

        // On Android the stick follows the finger that pressed it, whatever another finger does.
        Host.Platform = RuntimePlatform.Android;
        MakeInputDevices();
        Joystick stick = new GameObject("Stick").AddComponent<Joystick>();
        stick.m_imageName = "ButtonImage";
        stick.m_virtualInput = m_controller.m_controlledVirtualInput;
        Host.Step();
        // Finger 1 touching down counts as pressing the stick, but gives no axis value yet.
        TouchAt(1, 50, 20, TouchPhase.Began);
        Assert.Equal(0, m_controller.m_controlledVirtualInput.GetInputValue(InputStateType.Horizontal));
        Host.SetTouches(new Touch { fingerId = 2, position = new Vector2(10, 20), phase = TouchPhase.Began },
            new Touch { fingerId = 1, position = new Vector2(90, 20), phase = TouchPhase.Moved });
        Host.Step();
        // Finger 1 is now 40 right of where it began, giving 40 / 50 = 0.8. The finger 2 touch at
        // x 10, begun in the same frame, is ignored.
        Assert.Equal(40 / 50f, m_controller.m_controlledVirtualInput.GetInputValue(InputStateType.Horizontal), 3);
        TouchAt(1, 90, 20, TouchPhase.Ended);
        // Lifting the finger that owns the stick sets Horizontal back to 0.
        Assert.Equal(0, m_controller.m_controlledVirtualInput.GetInputValue(InputStateType.Horizontal));

        // A skill slot button sends its skill's ID to the input controller; the knight uses the skill.
        SkillSlot slot = new GameObject("SkillSlot").AddComponent<SkillSlot>();
        Button button = new GameObject("Skill1").AddComponent<Button>();
        button.transform.parent = slot.transform;
        // The button sits at x 300 inside the slot; the tap at (310, 10) below is aimed at it.
        button.transform.position = new Vector3(300, 0, 0);
        button.m_imageName = "ButtonImage";
        button.Target = m_controller;
        button.Action = "UseSkill";
        // The slot learns the knight's skill list through this callback; Owner ties it to the
        // knight.
        knight.CurrentAvaliableSkills.AddCallback(slot.SetSkills);
        slot.Owner = knight;
        int sp = knight.SkillPoint.Value;
        // 0.2 s passes so the slot and button are set up before the tap.
        Host.Run(0.2f);
        Tap(310, 10);
        Host.Step();
        Assert.True(IsIn(knight, StateType.Skill));
        // SP drops by the first skill's Cost, so the button sent that skill's ID.
        Assert.Equal(sp - knight.CurrentAvaliableSkills.Value[0].Cost, knight.SkillPoint.Value);
    }
}
