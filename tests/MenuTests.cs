/*
 * Plays the menus outside a race through Play, which boots the game on a profile file of its own,
 * feeds it click, press, release, mouse, key, tilt and wait commands, and reads back label text,
 * sprite names and whether a UI node exists at a path. Each test builds a new Play, so the
 * first-start profile (the small free pack offered, bike 0 and level 0 open) is its baseline, and
 * 10 of the 16 tests begin by closing that offer. Restart reboots on the same profile file to show
 * what was saved. BillingStandIn.AnswerPaid decides whether a payment succeeds; each new Play
 * resets it to false.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The screens around the race, played through typed commands as a player would.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// Roots of the large pack window, the small pack window and the prompt box; the tests append a
    /// child such as name, Buy, Close or a slot number.
    /// </summary>
    const string Pack = "UIPublicPanel/GiftInfo/Info/";
    const string SmallPack = "UIPublicPanel/SmallGiftInfo/Info/";
    const string Prompt = "PromptWin/Info/";

    [Fact]
    public void FirstStartLoadsTheProfileAndOffersTheFreePack()
    {
        using (Play p = new Play())
        {
            // On a fresh profile the first bike is at state 2 and the other two at 0, read in list
            // order.
            Assert.Equal(new[] { 2, 0, 0 }, p.Player.m_lMotoItems.ConvertAll(m => m.m_nState).ToArray());
            // One level item per road template, so adding templates adds levels to the profile.
            Assert.Equal(p.Client.m_RoadTemplateManager.m_List.Count, p.Player.m_lLevelItems.Count);
            Assert.Equal(0, p.Player.m_lLevelItems[0].m_nState);
            // Level 0 starts at state 0 and level 1 at 2; the map test shows a level at 2 with a
            // lock that unlocking sets to 0.
            Assert.Equal(2, p.Player.m_lLevelItems[1].m_nState);
            // The public bar shows current/maximum stamina, full on a new profile.
            Assert.Equal(Comm.PHYSICAL_MAX + "/" + Comm.PHYSICAL_MAX, p.Text("UIPublicPanel/Info/Physical/count"));
            Assert.Equal(p.Player.m_lMotoItems[0].m_Template.m_strName, p.Text("UIPublicPanel/Info/name"));
            Assert.Equal(p.Player.m_lMotoItems[0].m_Template.m_strDes, p.Text("MainPanel/MotoDes"));
            Assert.Equal("免费大礼包", p.Text(SmallPack + "name"));
            Assert.Equal("免费获取", p.Text(SmallPack + "Buy/Label"));
            // m_nLeft is minus half the screen width scaled by m_nRatio; with an 800-pixel-wide
            // screen and a ratio of 1.5 it is -400 * 1.5 = -600.
            Assert.Equal(-Screen.width / 2f * p.Client.m_nRatio, p.Client.m_nLeft);
        }
    }

    [Fact]
    public void TheFreePackIsGrantedOnceAndSaved()
    {
        using (Play p = new Play())
        {
            // The free pack's Buy grants without any payment, and its Buy node is removed
            // afterwards.
            p.Do("click " + SmallPack + "Buy");
            Assert.False(p.Shown(SmallPack + "Buy"));
            // Stamina may go above the cap: one more than PHYSICAL_MAX after the grant, and item
            // 1's count becomes 1.
            Assert.Equal(Comm.PHYSICAL_MAX + 1, p.Player.m_nPhysical);
            Assert.Equal(1, p.Player.m_nItemsCount[1]);
            // Restart rereads the same profile file, so both the item count and the offer's
            // absence must have been saved.
            using (Play again = p.Restart())
            {
                Assert.False(again.Shown(SmallPack + "Buy"));
                Assert.Equal(1, again.Player.m_nItemsCount[1]);
            }
        }
    }

    [Fact]
    public void BikesStepRoundAndALockedBikeOffersItsPack()
    {
        using (Play p = new Play())
        {
            // From bike 0, MainPanel/font goes to index 2, and back later goes from 2 to 0, so
            // both wrap round the three bikes.
            p.Do("click " + SmallPack + "Close", "click MainPanel/font");
            Assert.Equal(2, p.Client.m_MainWin.m_nCurrentMotoIndex);
            // A locked bike swaps the start sprite for the lock one, and its start opens that
            // bike's pack instead of the map.
            Assert.Equal("Main_lock_bt", p.Sprite("MainPanel/start"));
            Assert.Equal(p.Player.m_lMotoItems[2].m_Template.m_strName, p.Text("UIPublicPanel/Info/name"));
            p.Do("click MainPanel/start");
            Assert.Equal("川崎忍者礼包", p.Text(Pack + "name"));
            // With AnswerPaid false the payment fails, the prompt reports it, and bike 2's state
            // stays 0.
            p.Do("click " + Pack + "Buy");
            Assert.Equal("支付失败", p.Text(Prompt + "text"));
            Assert.Equal(0, p.Player.m_lMotoItems[2].m_nState);
            p.Do("click " + Prompt + "ok", "click " + Pack + "Close", "click MainPanel/back");
            Assert.Equal(0, p.Client.m_MainWin.m_nCurrentMotoIndex);
            Assert.Equal("Main_Start_Bt", p.Sprite("MainPanel/start"));
        }
    }

    [Fact]
    public void SettingsToggleAndSurviveARestart()
    {
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/set");
            // One click on Music flips its label from 开 to 关 and leaves Sound's label at 开.
            Assert.Equal("开", p.Text("MainPanel/SetPanel/set/Music/Label"));
            p.Do("click MainPanel/SetPanel/set/Music");
            Assert.Equal("关", p.Text("MainPanel/SetPanel/set/Music/Label"));
            Assert.Equal("开", p.Text("MainPanel/SetPanel/set/Sound/Label"));
            p.Do("click MainPanel/SetPanel/set/Close");
            // Close removes the whole SetPanel node, not only its inner set node.
            Assert.False(p.Shown("MainPanel/SetPanel"));
            using (Play again = p.Restart())
            {
                again.Do("click " + SmallPack + "Close", "click MainPanel/set");
                // After the restart both the label and the static SoundManger.isMusicEnabled still
                // read off, so the setting comes back from the profile.
                Assert.Equal("关", again.Text("MainPanel/SetPanel/set/Music/Label"));
                Assert.False(SoundManger.isMusicEnabled);
            }
        }
    }

    [Fact]
    public void AboutShowsTheFallbackTextAndHelpCloses()
    {
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/about");
            Assert.StartsWith("游戏名称", p.Text("MainPanel/AboutPanel/about/info"));
            // Closing about removes AboutPanel; help appears through its inner help node, and its
            // Close removes the whole HelpPanel.
            p.Do("click MainPanel/AboutPanel/about/Close", "click MainPanel/help");
            Assert.False(p.Shown("MainPanel/AboutPanel"));
            Assert.True(p.Shown("MainPanel/HelpPanel/help"));
            p.Do("click MainPanel/HelpPanel/help/Close");
            Assert.False(p.Shown("MainPanel/HelpPanel"));
        }
    }

    [Fact]
    public void TheShopListsPacksAndPays()
    {
        // Root of the shop list; its gift, Gold and physical buttons decide which of giftWin,
        // goldWin and physicalWin exists under List.
        const string List = "UIPublicPanel/ShopPanel/GoldList/";
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/shop");
            Assert.Equal("豪华大礼包", p.Text(List + "List/giftWin/Item0/name"));
            // Switching tab removes giftWin, so Shown on its path gives false.
            p.Do("click " + List + "Gold");
            Assert.False(p.Shown(List + "List/giftWin"));
            Assert.Equal("3万金币", p.Text(List + "List/goldWin/Item1/name"));
            Assert.Equal("现仅需6元", p.Text(List + "List/goldWin/Item1/price"));
            // A gold pack goes through payment, which fails here, unlike the item purchases for
            // gold in PreRaceItemsAreBoughtForGold.
            p.Do("click " + List + "List/goldWin/Item1/Buy");
            Assert.Equal("支付失败", p.Text(Prompt + "text"));
            p.Do("click " + Prompt + "ok", "click " + List + "physical");
            Assert.Equal("恢复5体力", p.Text(List + "List/physicalWin/Item1/name"));
            // Buy on a gift row opens the large pack window for that pack, and a slot number in it
            // (here 1) opens a tip naming the item.
            p.Do("click " + List + "gift", "click " + List + "List/giftWin/Item0/Buy");
            Assert.Equal("豪华大礼包", p.Text(Pack + "name"));
            p.Do("click " + Pack + "1");
            Assert.Equal("导弹", p.Text("UIPublicPanel/TipWind/name"));
            p.Do("click UIPublicPanel/TipWind/bk", "click " + Pack + "Close", "click " + List + "Close");
            Assert.False(p.Shown("UIPublicPanel/ShopPanel"));
            // Nothing was paid for, and gold ends at 0.
            Assert.Equal(0, p.Player.m_nGold);
        }
    }

    [Fact]
    public void ThePublicBarQuickBuysAndOffersAPack()
    {
        using (Play p = new Play())
        {
            // The plus on the gold counter opens the gold gift, the plus on stamina the stamina
            // gift, and each window's Close removes its whole node.
            p.Do("click " + SmallPack + "Close", "click UIPublicPanel/Info/gold/add");
            Assert.Equal("10W金币", p.Text("UIPublicPanel/GoldGift/Info/gold/Label"));
            p.Do("click UIPublicPanel/GoldGift/Info/Buy");
            Assert.Equal("支付失败", p.Text(Prompt + "text"));
            p.Do("click " + Prompt + "ok", "click UIPublicPanel/GoldGift/Info/Close", "click UIPublicPanel/Info/Physical/add");
            Assert.False(p.Shown("UIPublicPanel/GoldGift"));
            Assert.Equal("恢复20体力", p.Text("UIPublicPanel/PhysicalGift/Info/Physical/Label"));
            p.Do("click UIPublicPanel/PhysicalGift/Info/Close", "click UIPublicPanel/Info/gift");
            Assert.False(p.Shown("UIPublicPanel/PhysicalGift"));
            // Which of the two pack windows the gift icon opens is left open here, so either Buy
            // passes.
            Assert.True(p.Shown(Pack + "Buy") || p.Shown(SmallPack + "Buy"));
        }
    }

    [Fact]
    public void ThePaidAnswerGrantsThePackAndSavesIt()
    {
        using (Play p = new Play())
        {
            // Set after Play's constructor, which resets it to false, so every payment in this
            // test succeeds.
            BillingStandIn.AnswerPaid = true;
            p.Do("click " + SmallPack + "Close", "click UIPublicPanel/Info/gold/add", "click UIPublicPanel/GoldGift/Info/Buy");
            Assert.Equal("支付成功", p.Text(Prompt + "text"));
            Assert.False(p.Shown("UIPublicPanel/GoldGift"));
            // A paid gold gift sets the gold label to 100000 and closes its window behind the
            // success prompt.
            Assert.Equal("100000", p.Text("UIPublicPanel/Info/gold/Label"));
            // back from bike 0 steps to bike 1, whose start opens its pack; paying for it sets
            // bike 1 to state 2 and makes it the current bike.
            p.Do("click " + Prompt + "ok", "click MainPanel/back", "click MainPanel/start", "click " + Pack + "Buy");
            Assert.Equal(2, p.Player.m_lMotoItems[1].m_nState);
            Assert.Equal(1, p.Player.m_nCurrentMotoIndex);
            using (Play again = p.Restart())
            {
                // 105000 is the 100000 from the gold gift plus 5000 gained after it, all kept
                // across the restart.
                Assert.Equal(105000, again.Player.m_nGold);
                // Saved as state 1, while the live session showed 2.
                Assert.Equal(1, again.Player.m_lMotoItems[1].m_nState);
                // Item 0's saved count minus one is 2, so the count is 3.
                Assert.Equal(2, again.Player.m_nItemsCount[0] - 1);
            }
        }
    }

    [Fact]
    public void APaidAnswerIsHandledOnlyForThePackItAnswers()
    {
        using (Play p = new Play())
        {
            BillingStandIn.AnswerPaid = true;
            // A paid pack opened from pre-race item 0 is confirmed, then two Returns lead from
            // pre-race to the map and from the map to main.
            p.Do("click " + SmallPack + "Close", "click MainPanel/start", "click MapPanel/start",
                "click BuyItemPanel/List/ItemList/0/Buy", "click " + Pack + "Buy", "click " + Prompt + "ok",
                "click UIPublicPanel/Info/Return", "click UIPublicPanel/Info/Return");
            // A gold gift paid afterwards must be the only payment handled; the comment below
            // tells how a second handling would show.
            Assert.True(p.Shown("MainPanel/start"));
            // Dispose fails on the exception a second handling of the pre-race pack would log.
            p.Do("click UIPublicPanel/Info/gold/add", "click UIPublicPanel/GoldGift/Info/Buy");
        }
    }

    [Fact]
    public void TheMapPagesShowsLevelsAndUnlocksForGold()
    {
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/start");
            // The map opens on page 1 of 2; level 0 carries the map_new trophy sprite and level 1
            // a lock node.
            Assert.Equal("1/2", p.Text("MapPanel/page"));
            Assert.Equal("map_new", p.Sprite("MapPanel/MapList/List/Map1/0/trophy"));
            Assert.True(p.Shown("MapPanel/MapList/List/Map1/1/lock"));
            // Selecting locked level 1 replaces start with a lock button priced at LOCK_NEED_GOLD
            // and shows its rider count, 4.
            p.Do("click MapPanel/MapList/List/Map1/1");
            Assert.Equal(Comm.LOCK_NEED_GOLD + "解锁", p.Text("MapPanel/lock/Label"));
            Assert.False(p.Shown("MapPanel/start"));
            Assert.Equal("车手数 4", p.Text("MapPanel/levelInfo/playercount"));
            // With the fresh profile's gold the lock button opens the gold gift instead of
            // unlocking.
            p.Do("click MapPanel/lock");
            Assert.True(p.Shown("UIPublicPanel/GoldGift/Info/Buy"));
            p.Do("click UIPublicPanel/GoldGift/Info/Close", "click MapPanel/font");
            // font turns to page 2, and a 200-pixel drag to the right across MapList, from x 400
            // to 600, turns back to page 1.
            Assert.Equal("2/2", p.Text("MapPanel/page"));
            p.Do("mouse 400 300", "press MapPanel/MapList", "mouse 600 300", "release MapPanel/MapList");
            Assert.Equal("1/2", p.Text("MapPanel/page"));
            // With exactly LOCK_NEED_GOLD the unlock spends all of it, sets level 1 to state 0 and
            // goes straight to the pre-race panel.
            p.Player.m_nGold = Comm.LOCK_NEED_GOLD;
            p.Do("click MapPanel/MapList/List/Map1/1", "click MapPanel/lock");
            Assert.Equal(0, p.Player.m_lLevelItems[1].m_nState);
            Assert.Equal(0, p.Player.m_nGold);
            Assert.True(p.Shown("BuyItemPanel/StarGame"));
        }
    }

    [Fact]
    public void TheMapNeedsStaminaAndReturnsToMain()
    {
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/start");
            // One point short of PHYSICAL_REDUCE, so start is refused: the stamina gift opens and
            // the map stays.
            p.Player.m_nPhysical = Comm.PHYSICAL_REDUCE - 1;
            p.Do("click MapPanel/start");
            Assert.True(p.Shown("UIPublicPanel/PhysicalGift/Info/Buy"));
            Assert.True(p.Shown("MapPanel/start"));
            // Return on the map goes back to main, where the Return node is gone.
            p.Do("click UIPublicPanel/PhysicalGift/Info/Close", "click UIPublicPanel/Info/Return");
            Assert.True(p.Shown("MainPanel/start"));
            Assert.False(p.Shown("UIPublicPanel/Info/Return"));
        }
    }

    [Fact]
    public void PreRaceItemsAreBoughtForGold()
    {
        const string Items = "BuyItemPanel/List/ItemList/";
        using (Play p = new Play())
        {
            p.Do("click " + SmallPack + "Close", "click MainPanel/start", "click MapPanel/start");
            // Each item row's cost label is its ITEM_PRICE entry written as a number.
            Assert.Equal("" + Comm.ITEM_PRICE[2], p.Text(Items + "2/const"));
            // Without enough gold, Buy on item 2 opens the gold gift offer.
            p.Do("click " + Items + "2/Buy");
            Assert.True(p.Shown("UIPublicPanel/GoldGift/Info/Buy"));
            // Gold set to exactly item 2's price, so one purchase brings it to 0 and the row's
            // count label to 1.
            p.Player.m_nGold = Comm.ITEM_PRICE[2];
            p.Do("click UIPublicPanel/GoldGift/Info/Close", "click " + Items + "2/Buy");
            Assert.Equal(1, p.Player.m_nItemsCount[2]);
            Assert.Equal(0, p.Player.m_nGold);
            Assert.Equal("1", p.Text(Items + "2/count"));
            // Item 0 is not sold for gold: its Buy opens the large pack.
            p.Do("click " + Items + "0/Buy");
            Assert.Equal("豪华大礼包", p.Text(Pack + "name"));
            // As on the main window, font steps from bike 0 to 2 and then to 1; both are locked,
            // so StarGame offers their packs in turn.
            p.Do("click " + Pack + "Close", "click BuyItemPanel/font");
            Assert.Equal("Main_lock_bt", p.Sprite("BuyItemPanel/StarGame"));
            p.Do("click BuyItemPanel/StarGame");
            Assert.Equal("川崎忍者礼包", p.Text(Pack + "name"));
            p.Do("click " + Pack + "Close", "click BuyItemPanel/font", "click BuyItemPanel/StarGame");
            Assert.Equal("蓝宝龙300礼包", p.Text(Pack + "name"));
            // No race scene is built while the chosen bike is locked.
            Assert.Null(p.Client.m_SceneWin);
            // Return from pre-race goes back to the map.
            p.Do("click " + Pack + "Close", "click UIPublicPanel/Info/Return");
            Assert.True(p.Shown("MapPanel/start"));
        }
    }

    [Fact]
    public void StaminaBelowTheCapCountsDownAndRefills()
    {
        using (Play p = new Play())
        {
            // Three points, below the cap, so the refill timer runs and its label is not empty.
            p.Player.m_nPhysical = 3;
            // Moving the last refill PHYSICAL_ADD_TIME - 10 into the past leaves 10 units until
            // the next point.
            p.Player.m_nGetPhysicalTime -= Comm.PHYSICAL_ADD_TIME - 10;
            p.Do("wait 1.1");
            Assert.Equal("3/" + Comm.PHYSICAL_MAX, p.Text("UIPublicPanel/Info/Physical/count"));
            Assert.NotEqual("", p.Text("UIPublicPanel/Info/Physical/time"));
            // Moving it back 20 more makes the point due, so after one frame the count reads 4.
            p.Player.m_nGetPhysicalTime -= 20;
            p.Do("wait 1.1");
            Assert.Equal("4/" + Comm.PHYSICAL_MAX, p.Text("UIPublicPanel/Info/Physical/count"));
        }
    }

    [Fact]
    public void EscapeTwiceOpensTheExitDialog()
    {
        using (Play p = new Play())
        {
            // Two Escapes with a 2-second wait between them leave the exit dialog closed, so the
            // second press has to come soon after the first.
            p.Do("key Escape", "wait 2", "key Escape");
            Assert.False(p.Shown("UIPublicPanel/Exit"));
            // Two Escapes in a row open the dialog, and Cancel removes it.
            p.Do("key Escape", "key Escape");
            Assert.True(p.Shown("UIPublicPanel/Exit/ExitWinPart/ExitCancel"));
            p.Do("click UIPublicPanel/Exit/ExitWinPart/ExitCancel");
            Assert.False(p.Shown("UIPublicPanel/Exit"));
            p.Do("key Escape", "key Escape");
            // Host.Do is called directly to read its result, which Play.Do ignores; after ExitOk
            // it returns false.
            Assert.False(Host.Do("click UIPublicPanel/Exit/ExitWinPart/ExitOk", System.IO.TextWriter.Null));
        }
    }

    [Fact]
    public void TheBikePickerStepsAndStartsTheRace()
    {
        using (Play p = new Play())
        {
            // Gold set to exactly bike 1's m_nDiamond_Price, and the bike picker is opened by
            // code, under the small pack offer that is closed next.
            p.Player.m_nGold = p.Player.m_lMotoItems[1].m_Template.m_nDiamond_Price;
            p.Client.ShowMotoChangerWindow();
            p.Do("click " + SmallPack + "Close", "click MotoChangePanel/back");
            Assert.False(p.Shown("MotoChangePanel/StarGame"));
            // back steps to locked bike 1, which has no StarGame; Buy spends all the gold and
            // StarGame appears.
            p.Do("click MotoChangePanel/Buy");
            Assert.True(p.Shown("MotoChangePanel/StarGame"));
            Assert.Equal("0", p.Text("UIPublicPanel/Info/gold/Label"));
            // With 0 gold left, Buy on bike 2 opens the small window with the gold pack.
            p.Do("click MotoChangePanel/back", "click MotoChangePanel/Buy");
            Assert.Equal("金币大礼包", p.Text(SmallPack + "name"));
            // font returns to bike 1, and StarGame builds the race scene.
            p.Do("click " + SmallPack + "Close", "click MotoChangePanel/font", "click MotoChangePanel/StarGame");
            Assert.NotNull(p.Client.m_SceneWin);
            // Bike 1 ends at state 2 and current, and bike 0 drops from 2 to 1.
            Assert.Equal(new[] { 1, 2, 0 }, p.Player.m_lMotoItems.ConvertAll(m => m.m_nState).ToArray());
            Assert.Equal(1, p.Player.m_nCurrentMotoIndex);
        }
    }

    [Fact]
    public void TheChaseCameraFollowsFromBehindAndAbove()
    {
        using (Play p = new Play())
        {
            // A target at (10, 0, 10) with yaw 90 faces +x.
            GameObject target = new GameObject("target");
            target.transform.position = new Vector3(10, 0, 10);
            target.transform.eulerAngles = new Vector3(0, 90, 0);
            GameObject eye = new GameObject("eye");
            eye.AddComponent<Camera>();
            // The camera's Camera component is added before MotorCamera, and the target is set
            // right after.
            eye.AddComponent<MotorCamera>().target = target.transform;
            p.Do("wait 3");
            // After 3 seconds the eye is behind the target on x, higher than 1.3, and within 0.1
            // of its z.
            Assert.True(eye.transform.position.x < 10);
            Assert.True(eye.transform.position.y > 1.3f);
            Assert.InRange(eye.transform.position.z, 9.9f, 10.1f);
        }
    }
}
