/*
 * Drives the splash and menu scenes through Play's text commands and checks transforms and printed
 * output: the splash animation and its timed load of scene 1, the menu ball's turn, touch-driven
 * button scaling, and ad buttons gated on readiness.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void Splash_slides_the_lines_to_their_stops_drops_the_cube_then_loads_the_menu()
    {
        Run("load 0", "wait 1.1");

        Assert.InRange(Obj("LeftLine1").transform.position.x, -190, -181);
        Assert.InRange(Obj("LeftLine2").transform.position.x, 80, 89);
        Assert.InRange(Obj("RightLine1").transform.position.x, 67, 76);
        Assert.NotNull(Obj("Cube"));
        // Scene 1 loads between 3.4 and 3.7 seconds after the splash loads: not yet by 1.1 + 2.3,
        // but by 0.3 more.
        Assert.DoesNotContain("scene 1 loaded", Run("wait 2.3"));
        Assert.Contains("scene 1 loaded", Run("wait 0.3"));
    }

    [Fact]
    public void Menu_ball_turns_by_its_torque_every_frame()
    {
        Run("load 1", "wait 0.5");

        // The load runs one frame before the wait.
        Assert.Equal(31 * 5f, Obj("MenuBall").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void Menu_buttons_grow_while_pressed_and_a_touch_elsewhere_leaves_them()
    {
        // Touch coordinates are screen positions: 348,480 falls on ACHIEVEMENTS, 732,480 on
        // LEADERBOARD, and 540,1800 on neither.
        Run("load 1", "touch began 348 480");
        Assert.Equal(1.1f, Obj("ACHIEVEMENTS").transform.localScale.x, 3);
        Assert.Equal(1f, Obj("LEADERBOARD").transform.localScale.x);

        Run("touch ended 348 480", "touch began 732 480");
        Assert.Equal(1f, Obj("ACHIEVEMENTS").transform.localScale.x);
        Assert.Equal(1.1f, Obj("LEADERBOARD").transform.localScale.x, 3);

        Run("touch ended 732 480", "touch began 540 1800");
        Assert.Equal(1f, Obj("ACHIEVEMENTS").transform.localScale.x);
        Assert.Equal(1f, Obj("LEADERBOARD").transform.localScale.x);
    }

    [Fact]
    public void Menu_ad_buttons_show_their_ad_only_when_ready()
    {
        Run("load 1");

        Assert.Contains("ad shown: video", Run("click VIDEO"));
        // Play's constructor leaves ads ready, so VIDEO shows at once, while after "ads off" the
        // rewarded button prints nothing.
        Assert.DoesNotContain("ad shown", Run("ads off", "click REWARD"));
        Assert.Contains("ad shown: rewardedVideo", Run("ads on", "click REWARD"));
    }
}
