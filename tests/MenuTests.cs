/*
 * Checks the login, main, tier, level, ending and options menus by running Play with click, type,
 * key and wait commands and searching the printed scene names, GUI dumps and object dumps. An
 * empty argument string starts at the login screen, --no-login goes straight to the main menu, and
 * --tablet picks the tablet intro and ending scenes.
 */
using System.IO;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Logs in as Ben: clicks the name field, types the name, clicks the id field, types 102 and
	/// submits at 630,380.
	/// </summary>
	static readonly string[] ben = { "frames 2", "click 450 365", "type Ben", "click 450 395", "type 102", "click 630 380", "frames 2" };

	[Fact]
	public void LoginTakesTheRightNameAndIdOnly()
	{
		// A valid login reaches the main menu, and LoginInfo holds Ben's condition and starting
		// tier and level.
		string right = Play.Run("", ben[0], ben[1], ben[2], ben[3], ben[4], ben[5], ben[6], "show LoginInfo");
		Assert.Contains("scene Menu_Main 1", right);
		Assert.Contains("condition=\"B\" startTier=2 startLevel=2", right);
		// An unknown id, or a known id with the wrong name, shows an error and never reaches the
		// main menu.
		string wrongId = Play.Run("", "frames 2", "click 450 395", "type 7", "click 630 380", "frames 2");
		Assert.Contains("ID does not exist!", wrongId);
		Assert.DoesNotContain("Menu_Main", wrongId);
		string wrongName = Play.Run("", "frames 2", "click 450 365", "type Ann", "click 450 395", "type 102", "click 630 380", "frames 2");
		Assert.Contains("Player name incorrect!", wrongName);
		Assert.DoesNotContain("Menu_Main", wrongName);
		Assert.Contains("scene Menu_Main 1", Play.Run("--no-login", "frames 2"));
	}

	[Fact]
	public void MainMenuStartsTheIntroOrQuits()
	{
		Assert.Contains("scene Intro_PC", Play.Run("--no-login", "frames 2", "click 512 384"));
		Assert.Contains("scene Intro_Tablet", Play.Run("--no-login --tablet", "frames 2", "click 512 384"));
		// The button at 30,730 on the main menu quits, so quit is the last thing printed.
		string quit = Play.Run("--no-login", "frames 2", "click 30 730", "frames 1", "screen");
		Assert.EndsWith("scene Menu_Main 1\nquit\n", quit.Replace("\r", ""));
	}

	[Fact]
	public void IntrosLeadToTheTierMenu()
	{
		Assert.Contains("scene Menu_tiers", Play.Run("--no-login", "load Intro_PC", "frames 2"));
		// The first and third storyboard pages appear in the two dumps, and 14 seconds do not yet
		// end the intro; 36.1 seconds or any click reach the tier menu.
		string tablet = Play.Run("--no-login --tablet", "load Intro_Tablet", "frames 2", "screen", "wait 4", "screen", "wait 10");
		Assert.Contains("Intro_Storyboard/Intro_1\n", tablet.Replace("\r", ""));
		Assert.Contains("Intro_Storyboard/Intro_3\n", tablet.Replace("\r", ""));
		Assert.DoesNotContain("Menu_tiers", tablet);
		Assert.Contains("scene Menu_tiers", Play.Run("--no-login --tablet", "load Intro_Tablet", "wait 36.1"));
		Assert.Contains("scene Menu_tiers", Play.Run("--no-login --tablet", "load Intro_Tablet", "click 10 10"));
	}

	[Fact]
	public void TierMenuOpensUnlockedTiersOnly()
	{
		// Only Tier_1 is open: the click at 600,300 opens no other tier, the click at 180,300
		// opens Tier_1, and the tier's music starts with it.
		string menu = Play.Run("--no-login", "frames 2", "load Menu_tiers", "frames 1", "screen", "click 600 300", "frames 1", "click 180 300", "show MusicManager");
		Assert.Contains("Button 96 128 171 512 Buttons/tier_1", menu);
		Assert.Contains("Label 324 256 171 256 Buttons/lock_Tiers", menu);
		Assert.Contains("scene Tier_1 7", menu);
		Assert.DoesNotContain("scene Tier_3", menu);
		Assert.Contains("clip=Sounds/mus_background01", menu);
		Assert.Contains("scene Menu_Main", Play.Run("--no-login", "frames 2", "load Menu_tiers", "click 30 730"));
		// Keys open scenes straight from the tier menu: 8 loads select_03cc with its tier's music
		// and 4 loads quake_03, with no exception printed.
		string keys = Play.Run("--no-login", "frames 2", "load Menu_tiers", "key 8", "show MusicManager", "load Menu_tiers", "key 4");
		Assert.Contains("scene select_03cc", keys);
		Assert.Contains("clip=Sounds/mus_background04", keys);
		Assert.Contains("scene quake_03", keys);
		Assert.DoesNotContain("Exception", keys);
	}

	[Fact]
	public void LevelMenuOpensLevelsUpToAtLevel()
	{
		// On a fresh save only level 1 of Tier_1 is open; the click on the locked slot at 500,150
		// loads nothing and 200,150 starts the PC tutorial.
		string menu = Play.Run("--no-login", "frames 2", "load Tier_1", "frames 1", "screen", "click 500 150", "click 200 150");
		Assert.Contains("Button 171 128 240 240 Buttons/level1", menu);
		Assert.Contains("Label 613 128 240 240 Buttons/lock", menu);
		Assert.Contains("scene s_tutorial_pc", menu);
		Assert.DoesNotContain("scene build_01", menu);
		Assert.Contains("scene Menu_tiers", Play.Run("--no-login", "frames 2", "load Tier_1", "click 30 730"));
		string data = Play.Folder();
		Directory.CreateDirectory(Path.Combine(data, "StreamingAssets"));
		// A sequence file with one level in Tier_1 gives a single button, drawn 480 wide instead
		// of 240, that opens build_01.
		File.WriteAllText(Path.Combine(data, "StreamingAssets", "levelSequence.xml"), "<Sequence><Tier name=\"Tier_1\" order=\"1\" size=\"1\" unlock=\"1\" atLevel=\"1\"><Level order=\"1\">build_01</Level></Tier></Sequence>");
		string one = Play.In(data, "--no-login", "frames 2", "load Tier_1", "frames 1", "screen", "click 400 350");
		Assert.Contains("Button 171 128 480 480 Buttons/level1", one);
		Assert.Contains("scene build_01", one);
	}

	[Fact]
	public void EndingsShowABackButtonAfterTheMovieAndPauseTheMusic()
	{
		// The PC ending shows a back button and a silent music source, and back leads to the main
		// menu.
		string pc = Play.Run("--no-login", "frames 2", "load Ending_PC", "frames 2", "screen", "show BackgroundMusic", "click 30 730");
		Assert.Contains("Button 0 698 70 70 Buttons/back", pc);
		Assert.Contains("AudioSource enabled=True clip=null loop=False volume=1 isPlaying=False", pc);
		Assert.Contains("scene Menu_Main", pc);
		string tablet = Play.Run("--no-login --tablet", "frames 2", "load Ending_Tablet", "wait 16.9", "screen", "wait 0.2", "screen");
		Assert.Contains("Ending_Storyboard/Ending_22", tablet);
		// Two pieces means a single back button across both dumps, taken at 16.9 and 17.1 seconds.
		Assert.Equal(2, tablet.Split("Buttons/back").Length);
	}

	[Fact]
	public void OptionsSwitchSoundAndMusicAndPageTheHelp()
	{
		// Switches sound and music off from the options panel, opens the help, turns to its second
		// page and clicks at 864,100.
		string options = Play.Run("--no-login", "frames 2", "click 917 733", "frames 30", "click 790 730", "click 850 730", "show MusicManager",
			"click 990 730", "frames 40", "screen", "click 920 384", "frames 1", "screen", "click 864 100", "frames 1", "screen");
		Assert.Contains("sound=False music=False", options);
		Assert.Contains("clip=menu music loop=True volume=1 isPlaying=False", options);
		Assert.Contains("Window 64 77 896 614 Textures/help_1_pc", options);
		Assert.Contains("Window 64 77 896 614 Textures/help_2", options);
		// Three pieces: exactly two help windows in the three dumps.
		Assert.Equal(3, options.Split("Window").Length);
	}

	[Fact]
	public void TheTiersMusicPlaysInItsLevelsInPlaceOfTheMenuMusic()
	{
		// The menu music plays on the main menu and is stopped once the tutorial level starts the
		// tier music.
		string music = Play.Run("--no-login", "frames 2", "show MusicManager", "load Menu_tiers", "click 180 300", "click 200 150", "show MusicManager");
		Assert.Contains("clip=menu music loop=True volume=1 isPlaying=True", music);
		Assert.Contains("scene s_tutorial_pc", music);
		Assert.Contains("clip=menu music loop=True volume=1 isPlaying=False", music);
		Assert.Contains("clip=Sounds/mus_background01 loop=True volume=1 isPlaying=True", music);
	}
}
