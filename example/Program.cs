using UnityEngine.SceneManagement;

/// <summary>
/// The start: builds the level (the first argument fish gives the fishing level), plays the other
/// arguments as clicks and prints what a player would see.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        bool fish = args.Length > 0 && args[0] == "fish";
        LevelScene scene = LevelScene.Build(fish);
        Movement m = scene.movement;
        foreach (string click in args.Skip(fish ? 1 : 0))
        {
            scene.Click(click);
            Console.WriteLine(click + ": main [" + string.Join(" ", m.main.record) + "] shortcut [" + string.Join(" ", m.shortcut.record) + "] score " + m.score.text);
        }
        scene.RunUntilJudged(Console.WriteLine);
        Console.WriteLine("finish text: " + m.finishState.text);
        Console.WriteLine("sound: " + scene.soundManager.sfxSource.clip?.name);
        if (scene.player.catchingObj)
        {
            Console.WriteLine("fish left: " + scene.fishPlay.fishRemaining);
        }
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("success " + scene.manager.successCounter + ", fail " + scene.manager.failCounter);
    }
}
