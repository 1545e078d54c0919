using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class MatchScratch : GameTest
{
    readonly ITestOutputHelper o;
    public MatchScratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Explore()
    {
        Engine.Output = l => o.WriteLine("LOG " + l);
        GuidePref.isAimingGuided.setValue(true); GuidePref.isBoomGuided.setValue(true); GuidePref.isItemGuided.setValue(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene("PlayingScene"); Engine.Flush(); Engine.Frames(3);
        var drag = UnityEngine.Object.FindObjectOfType<DragConsoleController>();
        o.WriteLine("drag " + drag.transform.position + " rect " + ((RectTransform)drag.transform).rect + " char " + (drag.archerCharacter != null));
        InputFeed.Press(400,400); InputFeed.Drag(330,350); InputFeed.Drag(250,300);
        Engine.Frame(); o.WriteLine("mouse " + Input.mousePosition + " down " + Input.GetMouseButton(0));
        Engine.Frames(2);
        o.WriteLine("pulling " + drag.archerCharacter.archer.anim.IsPlaying("Pulling"));
        InputFeed.Release(250,300); Engine.Frame();
        o.WriteLine("shot " + drag.archerCharacter.archer.anim.IsPlaying("Shot"));
        var ai = UnityEngine.Object.FindObjectOfType<AutomaticStickmanController>();
        o.WriteLine("ai " + (ai != null) + " archer " + (ai?.archer != null) + " invoking " + ai?.IsInvoking("orderShot"));
        o.WriteLine("loading " + ai.archer.archer.arrowLoadingTime + " delay " + AutomaticStickmanController.shootDelay);
        for (int i = 0; i < 300; i++) {
            Engine.Frame();
            var arrows = UnityEngine.Object.FindObjectsOfType<ArrowController>();
            if (arrows.Length > 0) { o.WriteLine("frame " + i + " arrow at " + arrows[0].transform.position); break; }
        }
        o.WriteLine("shootable " + ai.archer.archer.isShootable() + " alive " + ai.archer.archer.alive);
        foreach (var e in Engine.Exceptions) o.WriteLine("EXC " + e);
    }
}
