// Stand-in for the mod loader and the game: loads the plug-in, then plays one level (Start once, Update each frame).
// Arguments: none (a plain level), `editor`, or `arcade N` (ArcadeDifficulty N; 0 is Zen Mode).
using System;
using PAPlayerEditor20._8._1;

new PAModTemplateNewUpdate().Load();
if (args.Length > 0 && args[0] == "editor")
{
    EditorManager.inst = new EditorManager();
}
else if (args.Length > 1 && args[0] == "arcade")
{
    DataManager.inst.Settings["IsArcade"] = true;
    DataManager.inst.Settings["ArcadeDifficulty"] = int.Parse(args[1]);
}
var player = new Player();
player.Start();
Console.WriteLine("after Start: " + Scale(player));
for (int frame = 1; frame <= 2; frame++)
{
    player.Update();
    Console.WriteLine("after Update " + frame + ": " + Scale(player) + ", idleSpeed " + player.idleSpeed + ", boostSpeed " + player.boostSpeed
        + ", boostCooldown " + player.boostCooldown + ", minBoostTime " + player.minBoostTime + ", maxBoostTime " + player.maxBoostTime + ", canTakeDamage " + player.canTakeDamage);
}

static string Scale(Player player)
{
    return "render scale " + player.render.localScale.x + ", rb scale " + player.rb.transform.localScale.x;
}
