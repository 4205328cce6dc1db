/*
 * Plays whole races through Play, going from the main window to the map, the pre-race panel and
 * StarGame as a player would. Race opens every level up to the chosen index, gives the client a
 * Random seeded with 1 and, unless told otherwise, waits 4 seconds for the countdown. Scene reads
 * the live Scene from the scene window, and Until steps the game half a second at a time until a
 * condition holds. Tests then press HUD buttons or wait, and check the scene, the bikes and the
 * player data, some after a restart on the same profile.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Races on the placeholder map, started from the main window as a player would.
/// </summary>
public class RaceTests
{
    /// <summary>
    /// Roots of the in-race HUD and of the result frame.
    /// </summary>
    const string Battle = "SceneWin/BattleWin/";
    const string Result = "SceneWin/ResultPanel/Frame/";

    /// <summary>
    /// Main -> map -> pre-race -> start on the level at that index, then the countdown.
    /// </summary>
    static Play Race(int level = 0, bool countdown = true)
    {
        Play p = new Play();
        // A fixed seed of 1 for the client's own random source, next to the Unity seed that Play
        // sets.
        p.Client.m_Random = new System.Random(1);
        // Every level up to the chosen one is set to state 0, because a locked level would show
        // the lock button instead of start.
        for (int i = 0; i <= level; i++)
        {
            p.Player.m_lLevelItems[i].m_nState = 0;
        }
        p.Do("click UIPublicPanel/SmallGiftInfo/Info/Close", "click MainPanel/start",
            "click MapPanel/MapList/List/Map1/" + level, "click MapPanel/start", "click BuyItemPanel/StarGame");
        if (countdown)
        {
            // 4 seconds is enough for the countdown, which
            // TheCountdownStartsTheRaceAndTheHudFollowsIt sees end within 5.
            p.Do("wait 4");
        }
        return p;
    }

    static Scene Scene(Play p)
    {
        return p.Client.m_SceneWin.m_Scene;
    }

    /// <summary>
    /// Runs frames until the condition holds, at most that many seconds.
    /// </summary>
    static void Until(Play p, Func<bool> done, float seconds = 90)
    {
        // The condition is checked before each half-second step, so at most seconds / 0.5 steps
        // run, 180 with the default 90; the final Assert fails if it still does not hold.
        for (float t = 0; t < seconds && !done(); t += 0.5f)
        {
            p.Do("wait 0.5");
        }
        Assert.True(done());
    }

    [Fact]
    public void TheCountdownStartsTheRaceAndTheHudFollowsIt()
    {
        using (Play p = Race(1, countdown: false))
        {
            // Fifteen 0.03-second frames, before the countdown number shows.
            for (int i = 0; i < 15; i++)
            {
                p.Do("wait 0.03");
                foreach (Car car in Scene(p).m_CarList)
                {
                    // Yaw toward the car's next path point from Atan2(x, z), as Unity's y rotation
                    // measures it: a way of (1, 0, 1) gives 45 degrees, and each car must face
                    // within 5 degrees of it.
                    Vector3 way = car.m_PathList[car.m_nCurrentPos] - car.m_Obj.transform.position;
                    Assert.InRange(Mathf.DeltaAngle(car.m_Obj.transform.eulerAngles.y, Mathf.Atan2(way.x, way.z) * Mathf.Rad2Deg), -5f, 5f);
                }
            }
            // The countdown shows 3 within 3 seconds, while the scene is still CREATE.
            Until(p, () => p.Shown("SceneWin/Number"), 3);
            Assert.Equal("3", p.Sprite("SceneWin/Number"));
            Assert.Equal(SceneState.STATUS.CREATE, Scene(p).m_eStatus);
            Vector3 rival = Scene(p).m_MotoList[0].m_Obj.transform.position;
            Vector3 bike = Scene(p).m_MyMoto.m_Obj.transform.position;
            // 5 seconds later the number is gone, the scene is RACE, and both a rival and the
            // player's bike have moved more than 5 units.
            p.Do("wait 5");
            Assert.False(p.Shown("SceneWin/Number"));
            Assert.Equal(SceneState.STATUS.RACE, Scene(p).m_eStatus);
            Assert.True(Vector3.Distance(rival, Scene(p).m_MotoList[0].m_Obj.transform.position) > 5);
            Assert.True(Vector3.Distance(bike, Scene(p).m_MyMoto.m_Obj.transform.position) > 5);
            // The HUD shows a rank out of 4, lap 1 of 2, a time under 10 seconds, and one missile.
            Assert.Matches("^排名: [1-4]/4$", p.Text(Battle + "ranking/Label"));
            Assert.Equal("圈数: 1/2", p.Text(Battle + "ciclecount/Label"));
            Assert.StartsWith("00:0", p.Text(Battle + "time/Label"));
            Assert.Equal("1", p.Text(Battle + "Missle/Label"));
            p.Do("wait 15");
            // m_nAddSpeedCount must equal the number of rivals whose m_nSpeedFlag is 1.
            Assert.Equal(Array.FindAll(Scene(p).m_MotoList, m => m.m_nSpeedFlag == 1).Length, Scene(p).m_nAddSpeedCount);
        }
    }

    [Fact]
    public void SteeringBrakeNitrogenAndTiltModeDriveTheBike()
    {
        using (Play p = Race())
        {
            MyMoto moto = Scene(p).m_MyMoto;
            // Nitrogen is clicked only once its value is above 0.
            Until(p, () => moto.m_nNitrogenValue > 0);
            float cap = moto.m_nMaxCurrentSpeed;
            // Nitrogen raises the speed cap by 2 and drains the value below 4 within 1.5 seconds.
            p.Do("click " + Battle + "Nitrogen", "wait 1.5");
            Assert.True(moto.m_bNitrogenEnable);
            Assert.Equal(cap + 2, moto.m_nMaxCurrentSpeed);
            Assert.True(moto.m_nNitrogenValue < 4);
            // Braking ends nitrogen and restores the cap.
            p.Do("press " + Battle + "Right/Brake", "wait 0.2", "release " + Battle + "Right/Brake");
            Assert.False(moto.m_bNitrogenEnable);
            Assert.Equal(cap, moto.m_nMaxCurrentSpeed);

            // Each steer is measured only from WALK status.
            Until(p, () => moto.m_eStatus == MyMotoState.STATUS.WALK, 5);
            float yaw = moto.m_Obj.transform.eulerAngles.y;
            // A 0.3-second right press turns the yaw by 2 to 90 degrees, and a left press by -90
            // to -2.
            p.Do("press " + Battle + "Right/RightBtn", "wait 0.3", "release " + Battle + "Right/RightBtn");
            Assert.InRange(Mathf.DeltaAngle(yaw, moto.m_Obj.transform.eulerAngles.y), 2f, 90f);
            Until(p, () => moto.m_eStatus == MyMotoState.STATUS.WALK, 5);
            yaw = moto.m_Obj.transform.eulerAngles.y;
            p.Do("press " + Battle + "Left/LeftBtn", "wait 0.3", "release " + Battle + "Left/LeftBtn");
            Assert.InRange(Mathf.DeltaAngle(yaw, moto.m_Obj.transform.eulerAngles.y), -90f, -2f);

            // After 2 seconds of speed, one second of braking must cut it by more than 5.
            p.Do("wait 2");
            float speed = moto.m_nCurrentSpeed;
            p.Do("press " + Battle + "Right/Brake", "wait 1");
            Assert.True(moto.m_nCurrentSpeed < speed - 5);
            p.Do("release " + Battle + "Right/Brake");

            // Mode switches to tilt steering: the Left pad node is removed, the Mode sprite
            // changes, and tilt 0.5 turns right; a second click brings LeftBtn back.
            p.Do("click " + Battle + "Mode");
            Assert.False(p.Shown(Battle + "Left"));
            Assert.Equal("battle_chuping", p.Sprite(Battle + "Mode/Sprite"));
            yaw = moto.m_Obj.transform.eulerAngles.y;
            // Tilt is set back to 0 so that steering stops.
            p.Do("tilt 0.5", "wait 0.3", "tilt 0");
            Assert.InRange(Mathf.DeltaAngle(yaw, moto.m_Obj.transform.eulerAngles.y), 2f, 90f);
            p.Do("click " + Battle + "Mode");
            Assert.True(p.Shown(Battle + "Left/LeftBtn"));
        }
        // A second race, without the countdown wait, so the item count can be set first.
        using (Play p = Race(countdown: false))
        {
            // One start boost in stock is used at the start and sets m_bBeginAddSpeedEnable within
            // 2 seconds.
            p.Player.m_nItemsCount[(int)Comm.SceneItemType.ENUM_ITEN_ADDSTARTPLAYER] = 1;
            p.Do("wait 4");
            MyMoto moto = Scene(p).m_MyMoto;
            // The speed cap is read while the start boost runs.
            Until(p, () => moto.m_bBeginAddSpeedEnable, 2);
            float boosted = moto.m_nMaxCurrentSpeed;
            // Neither Nitrogen() nor two clicks on its button change the boosted cap.
            moto.Nitrogen();
            p.Do("click " + Battle + "Nitrogen", "click " + Battle + "Nitrogen");
            Assert.Equal(boosted, moto.m_nMaxCurrentSpeed);
        }
    }

    [Fact]
    public void ABikeTappedOffTheMiddleDrivesTheWholeLoopBeforeALapCounts()
    {
        using (Play p = Race())
        {
            MyMoto moto = Scene(p).m_MyMoto;
            // A 0.2-second right tap half a second into the race pushes the bike off the middle.
            p.Do("wait 0.5", "press " + Battle + "Right/RightBtn", "wait 0.2", "release " + Battle + "Right/RightBtn");
            // farthest keeps the largest x the bike reaches before its lap count is 2; it must
            // pass 150, so the bike went round the far end instead of turning back.
            float farthest = 0;
            Until(p, () =>
            {
                farthest = Mathf.Max(farthest, moto.m_Obj.transform.position.x);
                return moto.m_nMotoCircleCount == 2;
            });
            Assert.True(farthest > 150, "turned back at x " + farthest);
        }
    }

    [Fact]
    public void PickUpsAreCountedAndCoinsBecomeGold()
    {
        using (Play p = Race())
        {
            Scene scene = Scene(p);
            Until(p, () => scene.m_eStatus == SceneState.STATUS.END);
            int[] got = scene.m_MotoGetItems;
            // By the end, item ids 1 to 7 were each picked up at least once.
            Assert.All(new[] { 1, 2, 3, 4, 5, 6, 7 }, id => Assert.True(got[id] > 0, "item " + id));
            // Either item 11 or item 12 was picked up as well.
            Assert.True(got[11] + got[12] > 0);
            Assert.Equal("" + got[1], p.Text(Result + "gold/Label"));
            // The result's gold label is item 1's count, and the player's gold is that count plus
            // 200.
            Assert.Equal(got[1] + 200, p.Player.m_nGold);
            // Every rival's turn object and the player's end with zero local rotation.
            Assert.All(Array.ConvertAll(scene.m_MotoList, m => m.m_TurnObj), turn => Assert.Equal(Vector3.zero, turn.transform.localEulerAngles));
            Assert.Equal(Vector3.zero, scene.m_MyMoto.m_TurnObj.transform.localEulerAngles);
        }
    }

    [Fact]
    public void AnObstacleCrashKillsAndResetsTheBike()
    {
        using (Play p = Race(3))
        {
            MyMoto moto = Scene(p).m_MyMoto;
            // Level 3 holds an obstacle: the bike hits it, the die node shows and the status is
            // DEATH.
            Until(p, () => p.Shown("SceneWin/die"));
            Assert.Equal(MyMotoState.STATUS.DEATH, moto.m_eStatus);
            // Within 5 seconds the bike leaves both DEATH and RESET, with one death counted and
            // die hidden again.
            Until(p, () => moto.m_eStatus != MyMotoState.STATUS.DEATH && moto.m_eStatus != MyMotoState.STATUS.RESET, 5);
            Assert.Equal(1, moto.m_nDieCount);
            Assert.False(p.Shown("SceneWin/die"));
        }
    }

    [Fact]
    public void APickedWeaponCrashesARivalAhead()
    {
        using (Play p = Race())
        {
            Scene scene = Scene(p);
            // Within 30 seconds some rival is HIT, and item 18 has been picked up exactly once.
            Until(p, () => Array.Exists(scene.m_MotoList, m => m.m_eStatus == AiMotoState.STATUS.HIT), 30);
            Assert.Equal(1, scene.m_MotoGetItems[18]);
        }
    }

    [Fact]
    public void AMissileDestroysWhatIsAheadAndNoneLeftOffersThePack()
    {
        using (Play p = Race())
        {
            Scene scene = Scene(p);
            // Fires only once the first car is within 60 units; the missile label drops to 0 and
            // the car reaches DEATH within 10 seconds.
            Until(p, () => Vector3.Distance(scene.m_CarList[0].m_Obj.transform.position, scene.m_MyMoto.m_Obj.transform.position) < 60);
            p.Do("click " + Battle + "Missle");
            Assert.Equal("0", p.Text(Battle + "Missle/Label"));
            Until(p, () => scene.m_CarList[0].m_eStatus == CarState.STATUS.DEATH, 10);
            // A click with no missile left pauses the race and offers the large pack, and closing
            // the pack resumes.
            p.Do("click " + Battle + "Missle");
            Assert.True(p.Client.m_SceneWin.m_bIsPause);
            Assert.Equal("豪华大礼包", p.Text("UIPublicPanel/GiftInfo/Info/name"));
            p.Do("click UIPublicPanel/GiftInfo/Info/Close");
            Assert.False(p.Client.m_SceneWin.m_bIsPause);
            using (Play again = p.Restart())
            {
                // Item 0's count is 0 after the restart, matching the empty missile label.
                Assert.Equal(0, again.Player.m_nItemsCount[0]);
            }
        }
    }

    [Fact]
    public void PauseStopsTheClockAndExitCostsStamina()
    {
        using (Play p = Race())
        {
            // Pause freezes the time label for 2 seconds, and continue lets it move again within
            // 1.
            p.Do("click " + Battle + "Interrupt");
            string time = p.Text(Battle + "time/Label");
            p.Do("wait 2");
            Assert.Equal(time, p.Text(Battle + "time/Label"));
            p.Do("click SceneWin/PasePanel/continue", "wait 1");
            Assert.NotEqual(time, p.Text(Battle + "time/Label"));
            // Exit from pause leads back to the map and costs PHYSICAL_REDUCE from full stamina.
            p.Do("click " + Battle + "Interrupt", "click SceneWin/PasePanel/Exit");
            Assert.True(p.Shown("MapPanel/start"));
            Assert.Equal(Comm.PHYSICAL_MAX - Comm.PHYSICAL_REDUCE, p.Player.m_nPhysical);
        }
    }

    [Fact]
    public void TheFinishSavesTheResultOpensTheNextLevelAndGivesRewards()
    {
        using (Play p = Race())
        {
            Until(p, () => p.Shown(Result + "next"));
            LevelItem level = p.Player.m_lLevelItems[0];
            Scene scene = Scene(p);
            // The result shows the scene's rank, which must be 1 to 3, and the time formatted by
            // SceneWin.GetTimeString.
            Assert.Equal("排名: 第 " + scene.m_nRank + " 名", p.Text(Result + "Rank"));
            Assert.InRange(scene.m_nRank, 1, 3);
            Assert.Equal("最终成绩: " + SceneWin.GetTimeString(scene.m_fCurrentTime), p.Text(Result + "time"));
            Assert.EndsWith("(完成)", p.Text(Result + "condition1"));
            // Reward label 200; get removes TaskPanel, and level 1 is set to state 0.
            Assert.Equal("200", p.Text("SceneWin/TaskPanel/reward/Label"));
            p.Do("click SceneWin/TaskPanel/get");
            Assert.False(p.Shown("SceneWin/TaskPanel"));
            Assert.Equal(0, p.Player.m_lLevelItems[1].m_nState);
            using (Play again = p.Restart())
            {
                // Level 0 is saved with state 1 and finish flag 1.
                Assert.Equal(new[] { 1, 1 }, new[] { again.Player.m_lLevelItems[0].m_nState, again.Player.m_lLevelItems[0].m_nFinishFlag });
                // The saved time is m_fCurrentTime cut to whole units: 73.9 is stored as 73.
                Assert.Equal((int)scene.m_fCurrentTime, again.Player.m_lLevelItems[0].m_nTime);
                Assert.Equal(scene.m_nRank, again.Player.m_lLevelItems[0].m_nRanking);
                Assert.Equal(scene.m_MotoGetItems[1] + 200, again.Player.m_nGold);
            }
        }
    }

    [Fact]
    public void ARaceOutsideTheTopThreeIsLostAndCostsStamina()
    {
        using (Play p = Race())
        {
            // 60 seconds of braking leaves the bike last, rank 4 of 4.
            p.Do("press " + Battle + "Right/Brake", "wait 60", "release " + Battle + "Right/Brake");
            Until(p, () => p.Shown(Result + "exit"));
            // Losing shows the fail sprite, has no next button, and leaves the exit button.
            Assert.Equal(4, Scene(p).m_nRank);
            Assert.EndsWith("(未进前三失败)", p.Text(Result + "Rank"));
            Assert.Equal("battle_fail", p.Sprite(Result + "win"));
            Assert.False(p.Shown(Result + "next"));
            // Level 1 stays at state 2, and the lost race still costs PHYSICAL_REDUCE.
            Assert.Equal(2, p.Player.m_lLevelItems[1].m_nState);
            Assert.Equal(Comm.PHYSICAL_MAX - Comm.PHYSICAL_REDUCE, p.Player.m_nPhysical);
        }
    }

    [Fact]
    public void ResultButtonsLeadToPreRaceNextLevelAndMap()
    {
        using (Play p = Race())
        {
            Until(p, () => p.Shown(Result + "next"));
            // restart goes to pre-race with the gold label refreshed and m_nChangerMapIndex still
            // 0.
            p.Do("click " + Result + "restart");
            Assert.True(p.Shown("BuyItemPanel/StarGame"));
            Assert.Equal("" + p.Player.m_nGold, p.Text("UIPublicPanel/Info/gold/Label"));
            Assert.Equal(0, p.Player.m_nChangerMapIndex);
            p.Do("click BuyItemPanel/StarGame", "wait 4");
            Until(p, () => p.Shown(Result + "next"));
            // next moves m_nChangerMapIndex to 1 and shows pre-race again.
            p.Do("click " + Result + "next");
            Assert.True(p.Shown("BuyItemPanel/StarGame"));
            Assert.Equal(1, p.Player.m_nChangerMapIndex);
            p.Do("click BuyItemPanel/StarGame", "wait 4");
            // The new race uses level 1's template.
            Assert.Equal(p.Player.m_lLevelItems[1].m_Template, Scene(p).m_Template);
            Until(p, () => p.Shown(Result + "exit"));
            // exit from the result leads to the map.
            p.Do("click " + Result + "exit");
            Assert.True(p.Shown("MapPanel/start"));
        }
    }

    [Fact]
    public void AnObstacleLevelRanksByItsTimeLimits()
    {
        using (Play p = Race(3))
        {
            Scene scene = Scene(p);
            Until(p, () => scene.m_eStatus == SceneState.STATUS.END);
            // On level 3 the rank comes from the level's time limits.
            int[] limits = scene.m_Template.m_nLimit_Time;
            // The rank is one plus the index of the first limit that is at least the whole-second
            // time: with limits {60, 80, 100} and a time of 75.4 it is 2; a time over every limit
            // gives -1 + 1 = 0, which fails InRange.
            int rank = Array.FindIndex(limits, t => t >= (int)scene.m_fCurrentTime) + 1;
            Assert.InRange(rank, 1, 3);
            Assert.Equal(rank, scene.m_nRank);
            // A ranked finish on level 3 sets level 4 to state 0.
            Assert.Equal(0, p.Player.m_lLevelItems[4].m_nState);
        }
    }
}
