/*
 * Keeps the game's shared numbers and names as compile-time constants, grouped in nested classes
 * for money and damage amounts, audio names, scenes, tags, layers, layer masks and animator
 * states, so the rest of the program refers to them instead of writing literals. Nothing here has
 * state or methods, and every value is a C# const, so each is copied into the code that reads it
 * when that code is compiled. Layers and LayerMasks run in parallel: each mask is 1 shifted left
 * by the index of the same name. Under Animator, each group pairs short state names with the same
 * names behind a "Base Layer." path. The compiler cannot check any of these strings against the
 * scenes, tags, layers or animator controllers they name, so a rename on either side must be
 * copied to the other by hand.
 */
using UnityEngine;

// MiviTraConst
public class MiviTraConst {
	/// <summary>
	/// The combo at which the damage and money bonuses stop growing.
	/// </summary>
	public class Combo	{
		public const int	Max = 10;
	}
	/// <summary>
	/// Damage a block's attack deals to the opponent before the combo bonus. It has the same value
	/// as Combo.Max, but the two are independent.
	/// </summary>
	public class Damege	{
		public const int	Block = 10;
	}
	public class Money
	{
		/// <summary>
		/// Signed amounts, where the sign carries direction: adding any of these to a running total
		/// raises it, except OneRingOut, which lowers it. For example, a total of 500 plus
		/// OneRingOut gives 200, and a total of 0 plus one Mission gives 1.
		/// </summary>
		public const int Mission = 1;
		public const int Daily = 15;
		/// <summary>
		/// OneBeetKakoiSan and OneRingOut have the same size and opposite signs, so one of each
		/// added to a total leaves it unchanged (300 + -300 = 0).
		/// </summary>
		public const int OneBeetKakoiSan = 300;
		public const int OneRingOut = -300;
	}
	public class Pool
	{
		/// <summary>
		/// Code that stores items and code that fetches them must use the same string key, so both
		/// reference this constant rather than repeating the literal; changing the value changes it
		/// for every user at once.
		/// </summary>
		public const string Crashes = "Crashes";
	}
	public class App
	{
		/// <summary>
		/// Starts and ends with a newline and puts each platform label with its address on a line
		/// of its own. Appended to other text, it therefore begins on a fresh line and leaves a
		/// line break after itself.
		/// </summary>
		public const string Url = "\n[Android]https://store.example/android\n[iOS]https://store.example/ios\n";
		/// <summary>
		/// A verbatim string that ends in '?', so any text appended to it becomes the whole query
		/// string. Text placed in a URL this way needs URL escaping for spaces, '&amp;', '#' and
		/// newlines, including the newlines that Url itself holds.
		/// </summary>
		public const string LinePost = @"http://line.naver.jp/R/msg/text/?";
		/// <summary>
		/// Ends in "text=", so appended text becomes the value of the text query parameter. It
		/// needs the same URL escaping as LinePost, or an unescaped '&amp;' would start a new
		/// parameter and cut the message short.
		/// </summary>
		public const string TwitterPost = @"http://twitter.com/intent/tweet?text=";
	}
	public class BGM
	{
		/// <summary>
		/// Each value is spelled exactly like its constant's name. C# string equality is
		/// case-sensitive, so any asset or key matched against these must agree in case as well as
		/// spelling.
		/// </summary>
		public const string BGM001 = "BGM001";
		public const string BGM002 = "BGM002";
		public const string BGM003 = "BGM003";
		public const string BGM004 = "BGM004";
	}
	public class SE
	{
		/// <summary>
		/// Thirty effect names, SE001 to SE030, each with a three-digit number padded with zeros.
		/// The padding is part of the value: a name built from the number 7 with the "D3" format
		/// gives "SE007" and matches SE007, while "SE" + 7 gives "SE7" and matches nothing here.
		/// </summary>
		public const string SE001 = "SE001";
		public const string SE002 = "SE002";
		public const string SE003 = "SE003";
		public const string SE004 = "SE004";
		public const string SE005 = "SE005";
		public const string SE006 = "SE006";
		public const string SE007 = "SE007";
		public const string SE008 = "SE008";
		public const string SE009 = "SE009";
		public const string SE010 = "SE010";
		public const string SE011 = "SE011";
		public const string SE012 = "SE012";
		public const string SE013 = "SE013";
		public const string SE014 = "SE014";
		public const string SE015 = "SE015";
		public const string SE016 = "SE016";
		public const string SE017 = "SE017";
		public const string SE018 = "SE018";
		public const string SE019 = "SE019";
		public const string SE020 = "SE020";
		public const string SE021 = "SE021";
		public const string SE022 = "SE022";
		public const string SE023 = "SE023";
		public const string SE024 = "SE024";
		public const string SE025 = "SE025";
		public const string SE026 = "SE026";
		public const string SE027 = "SE027";
		public const string SE028 = "SE028";
		public const string SE029 = "SE029";
		public const string SE030 = "SE030";
	}
	public class Scenes
	{
		/// <summary>
		/// Scene names for loading by name. Unity's SceneManager.LoadScene(string) finds only
		/// scenes listed in the build settings, so renaming or removing a scene asset also means
		/// changing its constant here, or the load fails at runtime.
		/// </summary>
		public const string DailyGame = "DailyGame";
		public const string DailyResult = "DailyResult";
		public const string Debug = "Debug";
		public const string Game = "Game";
		public const string OpeningDemo = "OpeningDemo";
		public const string Result = "Result";
		public const string Select = "Select";
		public const string Shop = "Shop";
		public const string Signature = "Signature";
		public const string Title = "Title";
	}
	public class Tags
	{
		/// <summary>
		/// The first seven values are Unity's built-in tags. Those from Block01 onward must also be
		/// defined in the project's tag manager, because Unity rejects a tag name it does not know;
		/// GameObject.FindGameObjectsWithTag, for example, throws for one.
		/// </summary>
		public const string Untagged = "Untagged";
		public const string Respawn = "Respawn";
		public const string Finish = "Finish";
		public const string EditorOnly = "EditorOnly";
		public const string MainCamera = "MainCamera";
		public const string Player = "Player";
		public const string GameController = "GameController";
		/// <summary>
		/// Unity tags are single exact strings and are not matched by prefix, so testing whether an
		/// object carries any of these three block tags takes three comparisons.
		/// </summary>
		public const string Block01 = "Block01";
		public const string Block02 = "Block02";
		public const string Block03 = "Block03";
		public const string Kako = "Kako";
		public const string Bomb = "Bomb";
		public const string KakoBlocks = "KakoBlocks";
		public const string ComboViewPosition = "ComboViewPosition";
		public const string CountDown = "CountDown";
		public const string Time = "Time";
		public const string BallGuide = "BallGuide";
		public const string GuideLine = "GuideLine";
		public const string Warp = "Warp";
		public const string SecondBall = "SecondBall";
		public const string KakoisanBase = "KakoisanBase";
		public const string KakoisanMask = "KakoisanMask";
		public const string ReadyToStartPanel = "ReadyToStartPanel";
		public const string Laser = "Laser";
		public const string ComboAnim = "ComboAnim";
		public const string GameOverPanel = "GameOverPanel";
		public const string Force = "Force";
		public const string CanvasRoot = "CanvasRoot";
		public const string Bomber = "Bomber";
	}
	public class Layers
	{
		/// <summary>
		/// Layer indices from 0 to 31, as set in the project's layer settings; 3, 6 and 7 have no
		/// constant here. Use these where Unity expects an index, such as GameObject.layer. Passed
		/// where a mask is expected, an index selects other layers: Block, 12, read as a mask is
		/// binary 1100, which selects layers 2 and 3.
		/// </summary>
		public const int Default = 0;
		public const int TransparentFX = 1;
		public const int Ignore_Raycast = 2;
		public const int Water = 4;
		public const int UI = 5;
		public const int BG = 8;
		public const int Game = 9;
		public const int Kakoi = 10;
		public const int BallGuide = 11;
		public const int Block = 12;
		public const int Effect = 13;
		public const int BallPool = 14;
	}
	public class LayerMasks
	{
		/// <summary>
		/// Each mask equals 1 &lt;&lt; the index of the same name in Layers: Block is 1 &lt;&lt; 12
		/// = 4096 and Kakoi is 1 &lt;&lt; 10 = 1024. Combine them with |, so Block | Kakoi = 5120
		/// selects both layers. If a layer's index changes in the project, the constant here and
		/// the one in Layers must change together.
		/// </summary>
		public const int Default = 1;
		public const int TransparentFX = 2;
		public const int Ignore_Raycast = 4;
		public const int Water = 16;
		public const int UI = 32;
		public const int BG = 256;
		public const int Game = 512;
		public const int Kakoi = 1024;
		public const int BallGuide = 2048;
		public const int Block = 4096;
		public const int Effect = 8192;
		/// <summary>
		/// BallPool, 1 &lt;&lt; 14, is the highest bit used. Its complement, ~BallPool, selects
		/// every layer except 14, including layers that have no constant here.
		/// </summary>
		public const int BallPool = 16384;
	}
	/// <summary>
	/// Inside MiviTraConst, this nested class hides UnityEngine.Animator. Code in this file must
	/// write UnityEngine.Animator to reach the component type.
	/// </summary>
	public class Animator
	{
		/// <summary>
		/// In each group, States holds short state names and HashNames holds the same names behind
		/// the path "Base Layer.". Animator.StringToHash of a short name compares with
		/// AnimatorStateInfo.shortNameHash, and of a full path with fullPathHash. Comparing a hash
		/// of one form with a hash of the other does not match, even for the same state.
		/// </summary>
		public static class BG_Anim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The value ends in lower-case "anim" while the class is BG_Anim; the
					/// controller has to match the string, not the class name.
					/// </summary>
					public const string BG_anim = "BG_anim";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The value keeps the space of the layer name "Base Layer", which a C#
					/// identifier cannot hold, so the class is called Base_Layer.
					/// StringToHash("Base_Layer.BG_anim") gives a different hash from this value
					/// and matches no full path.
					/// </summary>
					public const string BG_anim = "Base Layer.BG_anim";
				}
			}
		}
		public static class BallArrowAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BallArrowAnim = "BallArrowAnim";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BallArrowAnim = "Base Layer.BallArrowAnim";
				}
			}
		}
		public static class BallCrashAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BallCrashAnim = "BallCrashAnim";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BallCrashAnim = "Base Layer.BallCrashAnim";
				}
			}
		}
		public static class Bg1Anim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// Three states of one controller, each kept in both forms below. A
					/// fullPathHash test needs the HashNames value, not this one.
					/// </summary>
					public const string BgStart = "BgStart";
					public const string BgStay = "BgStay";
					public const string BgFinish = "BgFinish";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BgStart = "Base Layer.BgStart";
					public const string BgStay = "Base Layer.BgStay";
					public const string BgFinish = "Base Layer.BgFinish";
				}
			}
		}
		public static class BlockAddAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The BlockAdd, BlockBig, BlockBombX, BlockBombY, BlockForce, BlockHeal,
					/// BlockLaser, BlockNormal, BlockSpUp and BlockWarp groups each pair a Birth
					/// and a Stay state named after their prefix. A name built as prefix plus
					/// "Birth" or "Stay", such as "BlockLaser" + "Stay", equals the matching
					/// constant.
					/// </summary>
					public const string BlockAddBirth = "BlockAddBirth";
					public const string BlockAddStay = "BlockAddStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockAddBirth = "Base Layer.BlockAddBirth";
					public const string BlockAddStay = "Base Layer.BlockAddStay";
				}
			}
		}
		public static class BlockBigAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockBigBirth = "BlockBigBirth";
					public const string BlockBigStay = "BlockBigStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockBigBirth = "Base Layer.BlockBigBirth";
					public const string BlockBigStay = "Base Layer.BlockBigStay";
				}
			}
		}
		public static class BlockBombXAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockBombXBirth = "BlockBombXBirth";
					public const string BlockBombXStay = "BlockBombXStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockBombXBirth = "Base Layer.BlockBombXBirth";
					public const string BlockBombXStay = "Base Layer.BlockBombXStay";
				}
			}
		}
		public static class BlockBombYAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockBombYBirth = "BlockBombYBirth";
					public const string BlockBombYStay = "BlockBombYStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockBombYBirth = "Base Layer.BlockBombYBirth";
					public const string BlockBombYStay = "Base Layer.BlockBombYStay";
				}
			}
		}
		public static class BlockCrashLAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The two crash groups each hold a single state, with no Birth or Stay form,
					/// so the prefix-and-suffix pattern of the other block groups does not apply to
					/// them.
					/// </summary>
					public const string BlockCrashL = "BlockCrashL";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockCrashL = "Base Layer.BlockCrashL";
				}
			}
		}
		public static class BlockCrashSAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockCrashS = "BlockCrashS";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockCrashS = "Base Layer.BlockCrashS";
				}
			}
		}
		public static class BlockForceAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockForceBirth = "BlockForceBirth";
					public const string BlockForceStay = "BlockForceStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockForceBirth = "Base Layer.BlockForceBirth";
					public const string BlockForceStay = "Base Layer.BlockForceStay";
				}
			}
		}
		public static class BlockHealAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockHealBirth = "BlockHealBirth";
					public const string BlockHealStay = "BlockHealStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockHealBirth = "Base Layer.BlockHealBirth";
					public const string BlockHealStay = "Base Layer.BlockHealStay";
				}
			}
		}
		public static class BlockLaserAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockLaserBirth = "BlockLaserBirth";
					public const string BlockLaserStay = "BlockLaserStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockLaserBirth = "Base Layer.BlockLaserBirth";
					public const string BlockLaserStay = "Base Layer.BlockLaserStay";
				}
			}
		}
		public static class BlockNormalAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockNormalBirth = "BlockNormalBirth";
					public const string BlockNormalStay = "BlockNormalStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockNormalBirth = "Base Layer.BlockNormalBirth";
					public const string BlockNormalStay = "Base Layer.BlockNormalStay";
				}
			}
		}
		public static class BlockSpUpAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockSpUpBirth = "BlockSpUpBirth";
					public const string BlockSpUpStay = "BlockSpUpStay";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockSpUpBirth = "Base Layer.BlockSpUpBirth";
					public const string BlockSpUpStay = "Base Layer.BlockSpUpStay";
				}
			}
		}
		public static class BlockWarpAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BlockWarpBirth = "BlockWarpBirth";
					public const string BlockWarpStay = "BlockWarpStay";
					/// <summary>
					/// BlockWarpAnim is the only block group with a third state, Disable, beside
					/// Birth and Stay.
					/// </summary>
					public const string BlockWarpDisable = "BlockWarpDisable";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BlockWarpBirth = "Base Layer.BlockWarpBirth";
					public const string BlockWarpStay = "Base Layer.BlockWarpStay";
					public const string BlockWarpDisable = "Base Layer.BlockWarpDisable";
				}
			}
		}
		public static class BombLAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// BombLAnim, BombMAnim and BombSAnim each hold one state, named by the size
					/// letter followed by "On", e.g. BombMOn.
					/// </summary>
					public const string BombLOn = "BombLOn";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BombLOn = "Base Layer.BombLOn";
				}
			}
		}
		public static class BombMAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BombMOn = "BombMOn";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BombMOn = "Base Layer.BombMOn";
				}
			}
		}
		public static class BombSAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string BombSOn = "BombSOn";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string BombSOn = "Base Layer.BombSOn";
				}
			}
		}
		public static class ChowAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// Default, Damage and Lose appear with the same strings in ChowAnim and 21
					/// other groups, down to YaguraAnim. Their hashes are therefore equal, so a
					/// check written with one group's constant works on any of those controllers;
					/// the group name only shows which controller the code means.
					/// </summary>
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class ComboEffAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// Levels 1 to 5 map to "ComboEffLv" + n, so n = 3 gives ComboEffLv3. The zero
					/// state is named ComboEff0, without "Lv", so a name built from a number has to
					/// treat 0 apart: "ComboEffLv" + 0 matches no constant.
					/// </summary>
					public const string ComboEffLv1 = "ComboEffLv1";
					public const string ComboEffLv2 = "ComboEffLv2";
					public const string ComboEffLv3 = "ComboEffLv3";
					public const string ComboEffLv4 = "ComboEffLv4";
					public const string ComboEffLv5 = "ComboEffLv5";
					public const string ComboEff0 = "ComboEff0";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string ComboEffLv1 = "Base Layer.ComboEffLv1";
					public const string ComboEffLv2 = "Base Layer.ComboEffLv2";
					public const string ComboEffLv3 = "Base Layer.ComboEffLv3";
					public const string ComboEffLv4 = "Base Layer.ComboEffLv4";
					public const string ComboEffLv5 = "Base Layer.ComboEffLv5";
					public const string ComboEff0 = "Base Layer.ComboEff0";
				}
			}
		}
		public static class ComboTextNew
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The only state of this controller. The group name ends in "New", but its
					/// state name does not.
					/// </summary>
					public const string ComboAnimation = "ComboAnimation";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string ComboAnimation = "Base Layer.ComboAnimation";
				}
			}
		}
		public static class DemoAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Demo = "Demo";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Demo = "Base Layer.Demo";
				}
			}
		}
		public static class DoAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class FujiAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class Game30SecondLeftAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// A single state whose name carries the number 30 as text; nothing here links
					/// it to a timer value.
					/// </summary>
					public const string Game30SecondLeft = "Game30SecondLeft";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Game30SecondLeft = "Base Layer.Game30SecondLeft";
				}
			}
		}
		public static class GetsuAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class HeartAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class HokkaiAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class HommingCrashAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The spelling "Homming", with a double m, is part of the state name and has
					/// to be kept as it is.
					/// </summary>
					public const string HommingCrash = "HommingCrash";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string HommingCrash = "Base Layer.HommingCrash";
				}
			}
		}
		public static class IkaAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class KaAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class KakoisanLoseAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string KakoisanLose = "KakoisanLose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string KakoisanLose = "Base Layer.KakoisanLose";
				}
			}
		}
		public static class KaniAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class KinAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class LaserAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The value "Laser" equals Tags.Laser, but Unity keeps tags and animator
					/// states apart, so renaming one does not rename the other.
					/// </summary>
					public const string Laser = "Laser";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Laser = "Base Layer.Laser";
				}
			}
		}
		public static class LaserBlockCrashAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string LaserBlockCrash = "LaserBlockCrash";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string LaserBlockCrash = "Base Layer.LaserBlockCrash";
				}
			}
		}
		public static class MokuAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class NichiAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class PekeAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class PoseAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Pose = "Pose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Pose = "Base Layer.Pose";
				}
			}
		}
		public static class RibbonAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class SPUPBlockCrashAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The prefix here is "SPUP" in capitals, while the block group uses "SpUp".
					/// Because string comparison is case-sensitive, this name cannot be built by
					/// reusing the BlockSpUp prefix.
					/// </summary>
					public const string SPUPBlockCrash = "SPUPBlockCrash";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string SPUPBlockCrash = "Base Layer.SPUPBlockCrash";
				}
			}
		}
		public static class SakanaAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class SankakuAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class SceneChangerAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// Off and On are two states of one controller; the strings say nothing about
					/// which is its default state.
					/// </summary>
					public const string SceneChangerOff = "SceneChangerOff";
					public const string SceneChangerOn = "SceneChangerOn";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string SceneChangerOff = "Base Layer.SceneChangerOff";
					public const string SceneChangerOn = "Base Layer.SceneChangerOn";
				}
			}
		}
		public static class SecondBallCrashAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string SecondBallCrash = "SecondBallCrash";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string SecondBallCrash = "Base Layer.SecondBallCrash";
				}
			}
		}
		public static class ShikakuAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class ShiroAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class StageSelect1
		{
			public static class Parameters
			{
				/// <summary>
				/// Parameters lists animator parameter names, as taken by Animator.SetTrigger, not
				/// state names. The four values match the default trigger names that Unity UI's
				/// Selectable uses for animation transitions. Normal and Pressed also appear under
				/// States with the same strings, but parameters and states are separate in a
				/// controller, so each is renamed on its own.
				/// </summary>
				public const string Normal = "Normal";
				public const string Highlighted = "Highlighted";
				public const string Pressed = "Pressed";
				public const string Disabled = "Disabled";
			}
			public static class States
			{
				public static class Base_Layer
				{
					public const string Normal = "Normal";
					public const string Pressed = "Pressed";
					/// <summary>
					/// StageFlash is a state with no parameter of the same name in this group.
					/// </summary>
					public const string StageFlash = "StageFlash";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Normal = "Base Layer.Normal";
					public const string Pressed = "Base Layer.Pressed";
					public const string StageFlash = "Base Layer.StageFlash";
				}
			}
		}
		public static class StarAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class SuiAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class SuzuAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
		public static class TaptostartAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The class is spelled Taptostart and the value TaptoStart; the controller
					/// must match the value's casing.
					/// </summary>
					public const string TaptoStart = "TaptoStart";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string TaptoStart = "Base Layer.TaptoStart";
				}
			}
		}
		public static class TitleHowtoAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string TitleHowtoOpen = "TitleHowtoOpen";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string TitleHowtoOpen = "Base Layer.TitleHowtoOpen";
				}
			}
		}
		public static class UIButtonFrameAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UIButtonFrame = "UIButtonFrame";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIButtonFrame = "Base Layer.UIButtonFrame";
				}
			}
		}
		public static class UIHeaderFrameAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UIHeaderFrameStay = "UIHeaderFrameStay";
					public const string UIHeaderOpen = "UIHeaderOpen";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIHeaderFrameStay = "Base Layer.UIHeaderFrameStay";
					public const string UIHeaderOpen = "Base Layer.UIHeaderOpen";
				}
			}
		}
		public static class UIHelpAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UIHelpStart = "UIHelpStart";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIHelpStart = "Base Layer.UIHelpStart";
				}
			}
		}
		public static class UIOptionAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UIOption = "UIOption";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIOption = "Base Layer.UIOption";
				}
			}
		}
		public static class UIResultDailyAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The steps are numbered from 1: "UIResultDailyStep" + n matches a constant
					/// for n from 1 to 3, while the mission group below goes up to 4.
					/// </summary>
					public const string UIResultDailyStep1 = "UIResultDailyStep1";
					public const string UIResultDailyStep2 = "UIResultDailyStep2";
					public const string UIResultDailyStep3 = "UIResultDailyStep3";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIResultDailyStep1 = "Base Layer.UIResultDailyStep1";
					public const string UIResultDailyStep2 = "Base Layer.UIResultDailyStep2";
					public const string UIResultDailyStep3 = "Base Layer.UIResultDailyStep3";
				}
			}
		}
		public static class UIResultMissionAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UIResultMissionStep1 = "UIResultMissionStep1";
					public const string UIResultMissionStep2 = "UIResultMissionStep2";
					public const string UIResultMissionStep3 = "UIResultMissionStep3";
					public const string UIResultMissionStep4 = "UIResultMissionStep4";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UIResultMissionStep1 = "Base Layer.UIResultMissionStep1";
					public const string UIResultMissionStep2 = "Base Layer.UIResultMissionStep2";
					public const string UIResultMissionStep3 = "Base Layer.UIResultMissionStep3";
					public const string UIResultMissionStep4 = "Base Layer.UIResultMissionStep4";
				}
			}
		}
		public static class UI_Anim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// Eight states with mixed naming styles, some with underscores (UI_Anim_GO)
					/// and some without (UITimeOver, UIRingOut). Each has to be used exactly as
					/// spelled; no single pattern builds them all.
					/// </summary>
					public const string UI_Anim_GO = "UI_Anim_GO";
					public const string UI_Anim_Finish = "UI_Anim_Finish";
					public const string UITimeOver = "UITimeOver";
					public const string UIRingOut = "UIRingOut";
					public const string UIBreakMore = "UIBreakMore";
					public const string UIGameSet = "UIGameSet";
					public const string UIAnimStay = "UIAnimStay";
					public const string UI_Anim_Ready = "UI_Anim_Ready";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UI_Anim_GO = "Base Layer.UI_Anim_GO";
					public const string UI_Anim_Finish = "Base Layer.UI_Anim_Finish";
					public const string UITimeOver = "Base Layer.UITimeOver";
					public const string UIRingOut = "Base Layer.UIRingOut";
					public const string UIBreakMore = "Base Layer.UIBreakMore";
					public const string UIGameSet = "Base Layer.UIGameSet";
					public const string UIAnimStay = "Base Layer.UIAnimStay";
					public const string UI_Anim_Ready = "Base Layer.UI_Anim_Ready";
				}
			}
		}
		public static class UI_Gameover
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// UI_Gameover and UI_Select each hold only an OFF state, while UI_Title below
					/// has OFF, ON and a flash state.
					/// </summary>
					public const string UI_Gameover_OFF = "UI_Gameover_OFF";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UI_Gameover_OFF = "Base Layer.UI_Gameover_OFF";
				}
			}
		}
		public static class UI_Select
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UI_Select_OFF = "UI_Select_OFF";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UI_Select_OFF = "Base Layer.UI_Select_OFF";
				}
			}
		}
		public static class UI_Title
		{
			public static class States
			{
				public static class Base_Layer
				{
					public const string UI_Title_OFF = "UI_Title_OFF";
					public const string UI_Title_ON = "UI_Title_ON";
					public const string UI_Start_Flash_Anim = "UI_Start_Flash_Anim";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string UI_Title_OFF = "Base Layer.UI_Title_OFF";
					public const string UI_Title_ON = "Base Layer.UI_Title_ON";
					public const string UI_Start_Flash_Anim = "Base Layer.UI_Start_Flash_Anim";
				}
			}
		}
		public static class YaguraAnim
		{
			public static class States
			{
				public static class Base_Layer
				{
					/// <summary>
					/// The last of the 22 groups that share the Default, Damage and Lose strings;
					/// their hashes equal those of ChowAnim and the rest.
					/// </summary>
					public const string Default = "Default";
					public const string Damage = "Damage";
					public const string Lose = "Lose";
				}
			}
			public static class HashNames
			{
				public static class Base_Layer
				{
					public const string Default = "Base Layer.Default";
					public const string Damage = "Base Layer.Damage";
					public const string Lose = "Base Layer.Lose";
				}
			}
		}
	}
}
