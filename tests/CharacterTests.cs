using System;
using System.Linq;
using CharacterWuseling;
using MoreMountains.Tools;
using MoreMountains.TopDownEngine;
using RubberLink;
using ShoutcasterManager;
using UnityEngine;
using Xunit;
using static Arena;
using ButtonStates = MoreMountains.Tools.MMInput.ButtonStates;
using WeaponStates = MoreMountains.TopDownEngine.Weapon.WeaponStates;

public class CharacterTests : SceneTest
{
    readonly WuselingCharacter _red;

    public CharacterTests()
    {
        _red = Player("Red", new Color(1, 0, 0), PlayerColors.Red, new Vector3(-3, 0, 0));
    }

    [Theory]
    [InlineData(true, 5)]
    [InlineData(false, 0)]
    public void LosingTheGroundKeepsHeightForTheCoyoteFramesThenFalls(bool coyoteTime, int framesAtHeight)
    {
        GameObject ground = Ground();
        WuselingController controller = _red.GetComponent<WuselingController>();
        controller.coyoteTime = coyoteTime;
        Run(3);
        float height = _red.transform.position.y;
        ground.transform.position = new Vector3(0, -3000, 0);
        controller.Impact(new Vector3(1, 0, 0), 10);
        Run(framesAtHeight);
        Assert.Equal(height, _red.transform.position.y, 3);
        Run(1);
        Assert.True(_red.transform.position.y < height);
        Assert.Equal(-2.8f, _red.transform.position.x, 4);
    }

    void Set(string input, ButtonStates state)
    {
        InputManager inputManager = _red.GetComponent<InputManager>();
        object value = typeof(InputManager).GetField(input).GetValue(inputManager);
        if (value is MMInput.IMButton button) button.State.CurrentState = state;
        else typeof(InputManager).GetField(input).SetValue(inputManager, state);
    }

    WeaponStates Frame(WeaponStates from, string input, ButtonStates state)
    {
        LinkWeapon weapon = _red.GetComponentInChildren<LinkWeapon>();
        weapon.WeaponState.CurrentState = from;
        Set(input, state);
        Run(1);
        return weapon.WeaponState.CurrentState;
    }

    [Theory]
    [InlineData("ShootButton")]
    [InlineData("ShootAxis")]
    [InlineData("SecondaryShootButton")]
    [InlineData("SecondaryShootAxis")]
    public void EachShootInputStartsTheWeaponHoldsItBetweenUsesAndStopsIt(string input)
    {
        Assert.Equal(WeaponStates.WeaponUse, Frame(WeaponStates.WeaponIdle, input, ButtonStates.ButtonDown));
        Assert.Equal(WeaponStates.WeaponDelayBetweenUses, Frame(WeaponStates.WeaponDelayBetweenUses, input, ButtonStates.ButtonPressed));
        Assert.Equal(WeaponStates.WeaponStop, Frame(WeaponStates.WeaponUse, input, ButtonStates.ButtonUp));
        Assert.Equal(WeaponStates.WeaponStop, Frame(WeaponStates.WeaponDelayBetweenUses, input, ButtonStates.Off));
    }

    [Fact]
    public void HeldAutoWeaponFiresWithContinuousPressAndTheRightStickFiresPastTheThreshold()
    {
        WuselingHandleWeapon handle = _red.GetComponent<WuselingHandleWeapon>();
        Assert.Equal(WeaponStates.WeaponDelayBetweenUses, Frame(WeaponStates.WeaponDelayBetweenUses, "ShootButton", ButtonStates.ButtonPressed));
        handle.ContinuousPress = true;
        Assert.Equal(WeaponStates.WeaponUse, Frame(WeaponStates.WeaponDelayBetweenUses, "ShootButton", ButtonStates.ButtonPressed));
        Set("ShootButton", ButtonStates.Off);
        handle.UseSecondaryAxisThresholdToShoot = true;
        _red.GetComponent<InputManager>().SecondaryMovement = new Vector2(0.3f, 0);
        Assert.Equal(WeaponStates.WeaponIdle, Frame(WeaponStates.WeaponIdle, "ShootAxis", ButtonStates.Off));
        _red.GetComponent<InputManager>().SecondaryMovement = new Vector2(0.5f, 0);
        Assert.Equal(WeaponStates.WeaponUse, Frame(WeaponStates.WeaponIdle, "ShootAxis", ButtonStates.Off));
    }

    [Theory]
    [InlineData("ReloadButton")]
    [InlineData("SwitchWeaponButton")]
    public void ReloadOrSwitchWeaponButtonReloads(string button)
    {
        Assert.Equal(WeaponStates.WeaponReload, Frame(WeaponStates.WeaponIdle, button, ButtonStates.ButtonDown));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void NothingFiresWhileTheCharacterIsNotNormalOrTheWeaponRefusesInput(bool dead)
    {
        if (dead) _red.ConditionState.CurrentState = CharacterStates.CharacterConditions.Dead;
        else _red.GetComponentInChildren<LinkWeapon>().InputAuthorized = false;
        Assert.Equal(WeaponStates.WeaponIdle, Frame(WeaponStates.WeaponIdle, "ShootButton", ButtonStates.ButtonDown));
    }

    [Fact]
    public void AHitLowersHealthLosesALifeReportsAndMakesInvincibleAndZeroHealthKills()
    {
        WuselingHealth health = _red.GetComponent<WuselingHealth>();
        Run(1);
        int hits = 0, deaths = 0;
        health.OnHit += () => hits++;
        health.OnDeath += () => deaths++;
        MMDamageTakenEvent taken = default;
        Action<MMDamageTakenEvent> listener = e => taken = e;
        MMDamageTakenEvent.OnEvent += listener;
        health.Damage(1, _red.gameObject, 0, 1f, Vector3.forward);
        health.Damage(1, _red.gameObject, 0, 1f, Vector3.forward);
        MMDamageTakenEvent.OnEvent -= listener;
        Assert.Equal((2f, 1, 2), (health.CurrentHealth, hits, health.HUD.lifeIcons.Count(i => i.enabled)));
        Assert.Equal((health, 2f, 1f, 3f), (taken.AffectedHealth as WuselingHealth, taken.CurrentHealth, taken.DamageCaused, taken.PreviousHealth));
        Run(51);
        health.Damage(5, _red.gameObject, 0, 0, Vector3.forward);
        Assert.Equal((0f, 1), (health.CurrentHealth, deaths));
    }

    [Theory]
    [InlineData(false, 0)]
    [InlineData(true, 1)]
    public void ZeroDamageRaisesOnHitOnlyWithHitEventOnZeroDamageAndCostsNoLife(bool hitEventOnZeroDamage, int expectedHits)
    {
        WuselingHealth health = _red.GetComponent<WuselingHealth>();
        health.hitEventOnZeroDamage = hitEventOnZeroDamage;
        Run(1);
        int hits = 0;
        health.OnHit += () => hits++;
        health.Damage(0, _red.gameObject, 0, 0, Vector3.forward);
        Assert.Equal((expectedHits, 3), (hits, health.HUD.lifeIcons.Count(i => i.enabled)));
    }

    [Fact]
    public void WithAMasterHealthTheMasterTakesTheDamageAndIsKilled()
    {
        WuselingHealth health = _red.GetComponent<WuselingHealth>();
        Health master = Make("Master", Vector3.zero).AddComponent<Health>();
        master.InitialHealth = 2;
        health.MasterHealth = master;
        Run(1);
        int deaths = 0;
        master.OnDeath += () => deaths++;
        health.Damage(3, _red.gameObject, 0, 0, Vector3.forward);
        Assert.Equal((3f, 0f, 1), (health.CurrentHealth, master.CurrentHealth, deaths));
    }

    [Fact]
    public void EscapePutsEveryPlayerBackAtItsSpawnWithFullHealth()
    {
        WuselingCharacter blue = Player("Blue", new Color(0, 0, 1), PlayerColors.Blue, new Vector3(3, 0, 0));
        Ground();
        Level(_red, blue);
        Run(1);
        foreach (WuselingCharacter player in new[] { _red, blue })
        {
            player.transform.position = new Vector3(0, 0, 7);
            player.GetComponent<WuselingHealth>().CurrentHealth = 1;
        }
        _red.GetComponent<WuselingController>().Impact(Vector3.forward, 10);
        Input.PressKey(KeyCode.Escape);
        Run(1);
        Assert.Equal(0, _red.GetComponent<WuselingController>().Velocity.magnitude);
        Assert.Equal((-3f, 0f, 0f, 3f), (_red.transform.position.x, _red.transform.position.z, 0f, _red.GetComponent<WuselingHealth>().CurrentHealth));
        Assert.Equal((3f, 0f, 3f), (blue.transform.position.x, blue.transform.position.z, blue.GetComponent<WuselingHealth>().CurrentHealth));
    }

    [Fact]
    public void TheSpriteTakesTheCharactersColour()
    {
        Run(1);
        Assert.Equal(new Color(1, 0, 0), _red.GetComponentInChildren<SpriteRenderer>().color);
    }

    [Fact]
    public void EachPressOfMMovesThePullModeOn()
    {
        LinkWeapon link = _red.GetComponentInChildren<LinkWeapon>();
        Run(1);
        foreach (LinkWeapon.PullMode expected in new[] { LinkWeapon.PullMode.PullSelf, LinkWeapon.PullMode.PullBoth, LinkWeapon.PullMode.PullEnemy })
        {
            Input.PressKey(KeyCode.M);
            Run(2);
            Assert.Equal(expected, link.pullMode);
        }
    }
}
