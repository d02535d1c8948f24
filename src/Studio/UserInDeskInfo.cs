/*
 * Turns string-keyed dictionaries into plain model objects for table players, gun catalogues,
 * cosmetics, fish, bosses, skills and broadcasts. Most types have a parameterless constructor and
 * a Parse that fills fields through Utils.Get and returns the same instance, so callers chain new
 * X().Parse(dic). GunConfigData is the aggregate: it reads an items section, builds id-keyed
 * dictionaries by calling each kind's Parse, and picks the first group as the default. Nested data
 * flows downward: GunKindInfo builds BulletMultipleInfo, MultipleShotInfo and GunSkinInfo,
 * ParadeFishRealTimeInfo builds FishInfo, and IngameSkillData parses its own children. Only
 * EquimentItem keeps state that changes with time after parsing.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Sfs2X.Entities.Data;
namespace Studio
{
	namespace BC
	{
		/// <summary>
		/// Snapshot of one player seated at a table. Parse overwrites this instance in place and
		/// returns it.
		/// </summary>
		public class UserInDeskInfo 
		{
			public int UserId;
			public long Gold;
			public long Gem;
			public string Nickname;
			public int VIPLevel;
			public int StationId;
			public int PKBulletMultiple;
			public string AvatarID;
			public int AvatarBorderID;
			public int ActiveGunGroup;
			public int ActiveGun;
			public int ActiveWing;
			public int ActiveFrame;
			public int ActiveBorder;
			public UserInDeskInfo()
            {

            }
			public UserInDeskInfo Parse(Dictionary<string, object> dic)
			{
				// A null or empty dictionary returns null before any field is written, so the
				// instance keeps its previous values.
				if (Utils.IsDicNullOrEmpty(dic)) return null;
				this.UserId = Utils.Get<int>(dic, "UserID");
				// Gold is written in the key order Gold, battle_gold, bullet_left, so when several
				// are present the last one wins. For example, Gold=500 with bullet_left=20 leaves
				// Gold at 20. With none of them present, Gold keeps its previous value.
				if (dic.ContainsKey("Gold")) Gold = Utils.Get<long>(dic, "Gold");
				if (dic.ContainsKey("battle_gold")) this.Gold = Utils.Get<long>(dic, "battle_gold");
				if (dic.ContainsKey("bullet_left")) this.Gold = Utils.Get<long>(dic, "bullet_left");
				if (dic.ContainsKey("BulletMultiple")) this.PKBulletMultiple = Utils.Get<int>(dic, "BulletMultiple");
				// The keys from here on are read unconditionally, so whatever Utils.Get gives for
				// an absent key lands in the field.
				this.Gem = Utils.Get<long>(dic, "gem");
				this.Nickname = Utils.Get<string>(dic, "Nickname");
				this.VIPLevel = Utils.Get<int>(dic, "vip_level");
				this.AvatarID = Utils.Get<string>(dic, "avatar");
				this.AvatarBorderID = Utils.Get<int>(dic, "avatar_border");
				this.ActiveGunGroup = Utils.Get<int>(dic, "active_gun_group");
				this.ActiveGun = Utils.Get<int>(dic, "active_gun");
				this.ActiveWing = Utils.Get<int>(dic, "active_wing");
				this.ActiveFrame = Utils.Get<int>(dic, "active_frame");
				this.ActiveBorder = Utils.Get<int>(dic, "avatar_border");
				this.StationId = Utils.Get<int>(dic, "StationID");
				return this;
			}
		}

		/// <summary>
		/// One group of guns. GunConfigData treats Guns[0] as the group's default gun, so the order
		/// of the gun list matters.
		/// </summary>
		public class GunGroupInfo
        {
			public int ID;
			public string Name;
			public string Grade;
			public int Bounce;
			public List<int> Guns;
			public long Cost;
			public int Currency;
			public int AllowBuy;
			public string Asset;
			public string UpgradeAsset;
			public int RequireVIP;
			public string Description;
			public int SkillID;

			/// <summary>
			/// Parse never touches these three flags; they start false and are left for callers to
			/// set.
			/// </summary>
			public bool IsActive;
			public bool IsInUse;
			public bool IsSelected;
            public GunGroupInfo()
            {

            }
			public GunGroupInfo Parse(Dictionary<string, object> dic)
			{
				this.ID = Utils.Get<int>(dic, "group_id");
				this.Name = Utils.Get<string>(dic, "name");
				this.Grade = Utils.Get<string>(dic, "grade");
				this.Bounce = Utils.Get<int>(dic, "bounce");
				this.RequireVIP = Utils.Get<int>(dic, "require_vip");
				this.Guns = new List<int>();
				// The list is rebuilt on every Parse, so a reparse drops earlier ids. Each boxed
				// element goes through Utils.ToInt one by one.
				var guns = Utils.Get<List<System.Object>>(dic, "gun");
				foreach (var g in guns)
				{
					this.Guns.Add(Utils.ToInt(g));
				}
				this.Currency = Utils.Get<int>(dic, "currency");
				this.Cost = Utils.Get<long>(dic, "price");
				this.Currency = Utils.Get<int>(dic, "currency");
				this.AllowBuy = Utils.Get<int>(dic, "allowBuy");
				this.Asset = Utils.Get<string>(dic, "asset");
				this.UpgradeAsset = Utils.Get<string>(dic, "upgrade_asset");
				this.Description = Utils.Get<string>(dic, "desc");
				// Only one skill id is kept. Each entry overwrites SkillID, so the last entry in
				// skills wins, and an empty list leaves SkillID unchanged. Entries must be
				// Dictionary<string, object>, or the foreach cast throws InvalidCastException.
				var skills = Utils.Get<List<System.Object>>(dic, "skills");
                if (skills.Count > 0)
                {
                    foreach (Dictionary<string, object> s in skills)
                    {
						SkillID = Utils.Get<int>(s, "id");
                    }
                }
				return this;
            }
		}

		/// <summary>
		/// Full definition of one gun kind, with nested bullet multiples, multi-shot levels, skins
		/// and a free-form property table.
		/// </summary>
		public class GunKindInfo
		{
			public int ID;
			public string Name;
			public string Asset;
			public int GroupID;
			public string Grade;
			public int Bounce;
			public string Description;
			public List<System.Object> ParamList;
			public long Cost;
			public int Currency;
			public int AllowBuy;
			public int RequireVip;
			public int SkillID;
			public List<BulletMultipleInfo> BulletMultiple;
			public Dictionary<int, MultipleShotInfo> MultipleShot;
			public List<GunSkinInfo> Skins;
			public Dictionary<string, object> Properties;
			public bool IsActive;
			public bool IsInUse;
			public bool IsSelected;
			public int GunRadius;
			public GunKindInfo()
			{

			}
			public GunKindInfo Parse(Dictionary<string, object> dic)
			{
				// Key ko static != value từ server --> ảnh hưởng đến in game
				this.ID = Utils.Get<int>(dic, "id");
				this.Name = Utils.Get<string>(dic, "name");
				this.Asset = Utils.Get<string>(dic, "asset");
				this.GroupID = Utils.Get<int>(dic, "group_id");
				this.Grade = Utils.Get<string>(dic, "grade");
				this.Bounce = Utils.Get<int>(dic, "bounce");
				this.Description = Utils.Get<string>(dic, "loc_desc");
				this.ParamList = Utils.Get<List<System.Object>>(dic, "loc_params");
				this.GunRadius = Utils.Get<int>(dic, "gun_radius");
				this.Cost = Utils.Get<long>(dic, "gun_cost");
				this.Currency = Utils.Get<int>(dic, "cost_currency");
				this.SkillID = Utils.Get<int>(dic, "skill");
				this.RequireVip = Utils.Get<int>(dic, "require_vip");
				// Entries keep the order of bullet_multiple. Each element is cast to
				// Dictionary<string, object> and handed to BulletMultipleInfo.Parse.
				this.BulletMultiple = new List<BulletMultipleInfo>();
				var buls = Utils.Get<List<System.Object>>(dic, "bullet_multiple");
				foreach (Dictionary<string, object> b in buls)
				{
					this.BulletMultiple.Add(new BulletMultipleInfo().Parse(b));
				}
				this.MultipleShot = new Dictionary<int, MultipleShotInfo>();
				var muls = Utils.Get<List<System.Object>>(dic, "multi_shot");
				// Multi-shot entries are keyed by their 1-based position, not by a server id, so
				// three entries become keys 1, 2 and 3. A null or empty list logs an error and
				// leaves MultipleShot empty instead of throwing.
				if (muls != null && muls.Count > 0)
				{
					int i = 1;
					foreach (Dictionary<string, object> b in muls)
					{
						var temp = new MultipleShotInfo().Parse(i, b);
						this.MultipleShot.Add(temp.ID, temp);
						i += 1;
					}
				}
				else
				{
					DebugX.LogError("Gun Multiple Data Not Found!!!");
				}

				this.Skins = new List<GunSkinInfo>();
				var skinList = Utils.Get<List<System.Object>>(dic, "gun_skin");
				foreach (Dictionary<string, object> sL in skinList)
				{
					// Every skin is tagged with this gun's ID, so all skins of one gun share the
					// same GunSkinInfo.ID. The order of gun_skin is kept.
					this.Skins.Add(new GunSkinInfo().Parse(this.ID, sL));
				}
				this.Properties = new Dictionary<string, object>();
				// property_list is optional. Each entry adds its name and its raw value object. A
				// repeated name makes Add throw ArgumentException, and an entry without a value
				// key throws KeyNotFoundException.
				var properties = Utils.Get<List<System.Object>>(dic, "property_list");
				if (properties != null)
				{
					foreach (Dictionary<string, object> pDic in properties)
					{
						var key = Utils.Get<string>(pDic, "name");
						var value = pDic["value"];
						Properties.Add(key, value);
					}
				}
				return this;
			}

			/// <summary>
			/// Returns the gun_speed property as a float. It returns 0 when that property is absent
			/// or Properties is null.
			/// </summary>
			public float GetSpeedShotIncrease()
			{
				float val = 0;
				if (Properties != null && Properties.ContainsKey("gun_speed"))
					val = Utils.Get<float>(Properties, "gun_speed");
				return val;
			}
		}

		/// <summary>
		/// Wing definition whose property table is built exactly like GunKindInfo's, so it can also
		/// carry a gun_speed bonus.
		/// </summary>
		public class WingKindInfo
        {
			public int ID;
			public string Asset2d;
			public string Asset3d;
			public long Cost;
			public int Currency;
			public string Name;
			public string Description;
			public List<System.Object> ParamList;
			public int RequireVip;
			public Dictionary<string, object> Properties;
			public bool IsActive;
			public bool IsInUse;
			public bool IsSelected;
			public WingKindInfo()
            {
				
            }
			public WingKindInfo Parse(Dictionary<string, object> dic)
            {
				this.ID = Utils.Get<int>(dic, "id");
				this.Name = Utils.Get<string>(dic, "name");
				this.Description = Utils.Get<string>(dic, "loc_desc");
				this.ParamList = Utils.Get<List<System.Object>>(dic, "loc_params");
				this.RequireVip = Utils.Get<int>(dic, "require_vip");
				this.Asset2d = Utils.Get<string>(dic, "asset2d");
				this.Asset3d = Utils.Get<string>(dic, "asset3d");
				// Price keys differ per kind: wings and frames use price with currency_type,
				// borders use cost with currency_type, and guns use gun_cost with cost_currency.
				this.Cost = Utils.Get<long>(dic, "price");
				this.Currency = Utils.Get<int>(dic, "currency_type");
				this.Properties = new Dictionary<string, object>();
				var properties = Utils.Get<List<System.Object>>(dic, "property_list");
				if (properties != null)
				{
					foreach (Dictionary<string, object> pDic in properties)
					{
						var key = Utils.Get<string>(pDic, "name");
						var value = pDic["value"];
						Properties.Add(key, value);
					}
				}
				return this;
			}

			public float GetSpeedShotIncrease()
			{
				float val = 0;
				if (Properties != null && Properties.ContainsKey("gun_speed"))
					val = Utils.Get<float>(Properties, "gun_speed");
				return val;
			}

		}

		public class FrameKindInfo
        {
			public int ID;
			public string Icon;
			public string Asset2d;
			public long Cost;
			public int Currency;
			public string Name;
			public string Description;
			public int RequireVip;
			public FrameKindInfo()
            {

            }
			public FrameKindInfo Parse(Dictionary<string, object> dic)
            {
				this.ID = Utils.Get<int>(dic, "id");
				this.Asset2d = Utils.Get<string>(dic, "asset2d");
				this.Icon = Utils.Get<string>(dic, "icon");
				this.Cost = Utils.Get<long>(dic, "price");
				this.Currency = Utils.Get<int>(dic, "currency_type");
				this.Name = Utils.Get<string>(dic, "name");
				this.Description = Utils.Get<string>(dic, "desc");
				this.RequireVip = Utils.Get<int>(dic, "require_vip");
				return this;
            }
        }

		public class BorderKindInfo
		{
			public int ID;
			public string Asset;
			public long Cost;
			public int Currency;
			public string Name;
			public string Description;
			public int RequireVip;
			public BorderKindInfo()
            {

            }
			// Key ko static --> anh huong
			public BorderKindInfo Parse(Dictionary<string, object> dic)
            {
				this.ID = Utils.Get<int>(dic, "id");
				this.Asset = Utils.Get<string>(dic, "asset");
				// Borders read their price from cost, not price.
				this.Cost = Utils.Get<long>(dic, "cost");
				this.Currency = Utils.Get<int>(dic, "currency_type");
				this.Name = Utils.Get<string>(dic, "name");
				this.Description = Utils.Get<string>(dic, "desc");
				this.RequireVip = Utils.Get<int>(dic, "require_vip");
				return this;
            }
		}

		/// <summary>
		/// Catalogue of gun groups, guns, wings, frames and borders, each keyed by id. The
		/// dictionaries are null until Parse runs, so every lookup depends on Parse having been
		/// called.
		/// </summary>
		public class GunConfigData
		{
			public Dictionary<int, GunGroupInfo> GunGroups;
			public Dictionary<int, GunKindInfo> Guns;
			public Dictionary<int, WingKindInfo> Wings;
			public Dictionary<int, FrameKindInfo> Frames;
			public Dictionary<int, BorderKindInfo> Borders;

			public int DefaultGroupId; // Group ID mac dinh
			public GunConfigData()
			{

			}
			public GunConfigData Parse(Dictionary<string, object> dic)
			{
				// Every section comes from the nested items dictionary, and each list element must
				// be a Dictionary<string, object>.
				var items = Utils.Get<Dictionary<string, object>>(dic, "items");
				GunGroups = new Dictionary<int, GunGroupInfo>();
				var groups = Utils.Get<List<object>>(items, "gun_groups");
				// The counter only marks the first pass, so the first group in gun_groups becomes
				// DefaultGroupId and later groups never change it. An empty list leaves
				// DefaultGroupId at its previous value, 0 on a new instance.
				int i = 0;
				foreach (Dictionary<string, object> a in groups)
				{
					if (i == 0)
					{
						DefaultGroupId = Utils.Get<int>(a, "group_id");
						i++;
					}
	
					// A repeated id in any section makes Add throw ArgumentException, and that
					// stops the remaining sections from being built.
					GunGroups.Add(Utils.Get<int>(a, "group_id"), new GunGroupInfo().Parse(a));
				}
				Guns = new Dictionary<int, GunKindInfo>();
				var guns = Utils.Get<List<object>>(items, "guns");
				foreach (Dictionary<string, object> a in guns)
				{
					Guns.Add(Utils.Get<int>(a, "id"), new GunKindInfo().Parse(a));
				}
				Wings = new Dictionary<int, WingKindInfo>();
				var wings = Utils.Get<List<object>>(items, "wings");
				foreach (Dictionary<string, object> a in wings)
				{
					Wings.Add(Utils.Get<int>(a, "id"), new WingKindInfo().Parse(a));
				}
				Frames = new Dictionary<int, FrameKindInfo>();
				var frames = Utils.Get<List<object>>(items, "frames");
				foreach (Dictionary<string, object> a in frames)
				{
					Frames.Add(Utils.Get<int>(a, "id"), new FrameKindInfo().Parse(a));
				}
				Borders = new Dictionary<int, BorderKindInfo>();
				var borders = Utils.Get<List<object>>(items, "borders");
				foreach (Dictionary<string, object> a in borders)
				{
					Borders.Add(Utils.Get<int>(a, "id"), new BorderKindInfo().Parse(a));
				}

				return this;
			}

			/// <summary>
			/// This lookup and the other Get*BaseOn*ID lookups return null for unknown ids instead
			/// of throwing.
			/// </summary>
			public GunGroupInfo GetGunGroupBaseOnGunGroupID(int groupID)
			{
				if (GunGroups.ContainsKey(groupID))
				{
					return GunGroups[groupID];
				}
				return null;
			}

			public GunKindInfo GetGunBaseOnGunID(int gunID)
            {
				if (Guns.ContainsKey(gunID))
                {
					return Guns[gunID];
                }
				return null;
            }

			/// <summary>
			/// Unlike GetGunBaseDefault, this does not check that the group exists. An unknown
			/// groupID throws NullReferenceException, and an empty Guns list throws
			/// ArgumentOutOfRangeException. If the first gun id is not in Guns, it returns null.
			/// </summary>
			public GunKindInfo GetGunDefaultOfGunGroup(int groupID)
			{
				return GetGunBaseOnGunID(GetGunGroupBaseOnGunGroupID(groupID).Guns[0]);
			}

			public WingKindInfo GetWingBaseOnWingID(int wingID)
            {
				if (Wings.ContainsKey(wingID))
                {
					return Wings[wingID];
                }
				return null;
            }

			public FrameKindInfo GetFrameBaseOnFrameID(int frameID)
            {
				if (Frames.ContainsKey(frameID))
                {
					return Frames[frameID];
                }
				return null;
            }


			public BorderKindInfo GetBorderBaseOnBorderID(int borderID)
            {
				if (Borders.ContainsKey(borderID))
                {
					return Borders[borderID];
                }
				return null;
            }

			/// <summary>
			/// Returns null when the default group is absent, for example after an empty gun_groups
			/// list. It still throws if that group's Guns list is empty.
			/// </summary>
			public GunKindInfo GetGunBaseDefault()
            {
				if (GunGroups.ContainsKey(DefaultGroupId))
				{
					return GetGunBaseOnGunID(GetGunGroupBaseOnGunGroupID(DefaultGroupId).Guns[0]);
				}
				return null;
			}
		}

		public class BulletMultipleInfo
		{
			public int Money;
			public int LevelIndex;
			public BulletMultipleInfo()
			{

			}
			// Key ko static != value từ server --> ảnh hưởng đến in game
			public BulletMultipleInfo Parse(Dictionary<string, object> dic)
			{
				this.Money = Utils.Get<int>(dic, "money");
				this.LevelIndex = Utils.Get<int>(dic, "level_index");
				return this;
			}

			/// <summary>
			/// Fills the same two fields from plain values, for building entries without a
			/// dictionary.
			/// </summary>
			public BulletMultipleInfo Parse(int money, int levelIndex)
			{
				this.Money = money;
				this.LevelIndex = levelIndex;
				return this;
			}
		}

		public class MultipleShotInfo
		{
			public int ID;
			public int MultipleShot;
			public int VIPRequire;
			public MultipleShotInfo()
			{

			}
			// Key ko static != value từ server --> ảnh hưởng đến in game
			public MultipleShotInfo Parse(int id, Dictionary<string, object> dic)
			{
				// ID comes from the caller, not from the dictionary; GunKindInfo passes the
				// entry's 1-based position.
				this.ID = id;
				this.MultipleShot = Utils.Get<int>(dic, "multi_shot");
				this.VIPRequire = Utils.Get<int>(dic, "vip_require");
				return this;
			}

			public MultipleShotInfo Parse(int id, int multipleShot, int vipRequire)
			{
				this.ID = id;
				this.MultipleShot = multipleShot;
				this.VIPRequire = vipRequire;
				return this;
			}
		}

		public class GunSkinInfo
		{
			public int ID;
			public string AvatarID;
			public string PrefabID;
			public int BulletID;
			public int NetID;
			public GunSkinInfo()
			{

			}
			public GunSkinInfo Parse(int id, Dictionary<string, object> dic)
			{
				// ID is the owning gun's id passed in by the caller; the dictionary carries no
				// skin id.
				this.ID = id;
				this.AvatarID = Utils.Get<string>(dic, "avatar_id");
				this.PrefabID = Utils.Get<string>(dic, "prefab_id");
				this.BulletID = Utils.Get<int>(dic, "bullet_id");
				this.NetID = Utils.Get<int>(dic, "net_id");
				return this;
			}

		}

		public class SkinDemoData
        {
			public float SpawnTime;
			public float BombSpawnTime;
			public int MinZ;
			public int MaxZ;
			public int MinX;
			public int MaxX;
			public int MinY;
			public int MaxY;
			public List<int> FishKinds;
			public List<int> FishPaths;
			public Dictionary<string, object> LeaderBoardData;
			public Dictionary<string, object> IAPData;
			public SkinDemoData()
            {

            }
			public SkinDemoData Parse(Dictionary<string, object> dic)
            {
				this.SpawnTime = Utils.Get<float>(dic, "spawn_time");
				// bomb_spawn_time is optional and is left unchanged when absent. The other scalar
				// keys are always read.
				if (dic.ContainsKey("bomb_spawn_time")) this.BombSpawnTime = Utils.Get<float>(dic, "bomb_spawn_time");
				this.MinZ = Utils.Get<int>(dic, "min_z");
				this.MaxZ = Utils.Get<int>(dic, "max_z");
				this.MinX = Utils.Get<int>(dic, "min_x");
				this.MaxX = Utils.Get<int>(dic, "max_x");
				this.MinY = Utils.Get<int>(dic, "min_y");
				this.MaxY = Utils.Get<int>(dic, "max_y");

				// Both id lists are rebuilt on each call and filled element by element through
				// Utils.ToInt.
				this.FishKinds = new List<int>();
				var fishKs = Utils.Get<List<object>>(dic, "fish_kind");
				foreach (var fk in fishKs)
				{
					this.FishKinds.Add(Utils.ToInt(fk));
				}
				this.FishPaths = new List<int>();
				var fishPs = Utils.Get<List<object>>(dic, "path_kind");
				foreach (var fp in fishPs)
				{
					this.FishPaths.Add(Utils.ToInt(fp));
				}
				// These two sections are stored as the received dictionary objects, not parsed. An
				// absent key keeps the previous reference, null on a new instance.
				if (dic.ContainsKey("leaderboard_data")) this.LeaderBoardData = Utils.Get<Dictionary<string, object>>(dic, "leaderboard_data");
				if (dic.ContainsKey("iap_data")) this.IAPData = Utils.Get<Dictionary<string, object>>(dic, "iap_data");
				return this;
            }
        }

		public class ChatInfo
		{
			public int ID;
			public string LocID;
			public string Asset2D;
            /// <summary>
            /// The constructor and Parse read the same three keys, so a constructed instance can be
            /// refreshed later by calling Parse with newer data.
            /// </summary>
            public ChatInfo(Dictionary<string, object> dic)
            {
				this.ID = Utils.Get<int>(dic, "id");
				this.LocID = Utils.Get<string>(dic, "loc_id");
				this.Asset2D = Utils.Get<string>(dic, "asset2d");
			}

			public ChatInfo Parse(Dictionary<string, object> dic)
			{
				this.ID = Utils.Get<int>(dic, "id");
				this.LocID = Utils.Get<string>(dic, "loc_id");
				this.Asset2D = Utils.Get<string>(dic, "asset2d");
				return this;
			}
		}

		public class FishInfo
		{
			public int FishId;
			public int FishKind;
			public string FishKindStr;
			public int SpecialKind;
			public Vector3 Pos;
			public int PathKind;
			public int ItemId;
			public int FishGameId;
			public int ItemType;
			public int BirthTime;
			public FishInfo()
			{

			}
			public FishInfo Parse(Dictionary<string, object> dic)
			{
				this.FishId = Utils.Get<int>(dic, "FishID");
				this.FishKind = Utils.Get<int>(dic, "FishKind");
				// When the int read of FishKind gives 0, the same key is read again as a string.
				// Otherwise FishKindStr stays null.
				if (FishKind == 0)
					this.FishKindStr = Utils.Get<string>(dic, "FishKind");
				this.SpecialKind = Utils.Get<int>(dic, "SpecialKind");
				this.Pos = new Vector3(Utils.Get<float>(dic, "PosX"), Utils.Get<float>(dic, "PosY"), Utils.Get<float>(dic, "PosZ"));
				this.PathKind = Utils.Get<int>(dic, "PathKind");
				this.ItemId = Utils.Get<int>(dic, "shop_id");
				this.FishGameId = Utils.Get<int>(dic, "fish_game_id");
				this.ItemType = Utils.Get<int>(dic, "itemGroupType");
				return this;
			}

			/// <summary>
			/// Debug text only; FishGameId, ItemType, FishKindStr and BirthTime are not included.
			/// </summary>
			public string Trace()
			{
				return "Fish ID: " + FishId + "\nFish kind: " + FishKind
						  + "\nSpecial kind: " + SpecialKind
						  + "\nPos: " + Pos
						  + "\nPath kind: " + PathKind
						  + "\nItemId: " + ItemId;
			}

		}

		// Đoàn cá TA - NT real time
		public class ParadeFishRealTimeInfo
        {
			public int PathKind;
			public int BirthTime;
			public List<FishInfo> ListFish;
			public Dictionary<string, object> Dic;

			public ParadeFishRealTimeInfo()
            {

            }
			public ParadeFishRealTimeInfo Parse(Dictionary<string, object> dic)
            {
				// The incoming dictionary is kept by reference, so TraceDictionary returns that
				// same object, including any later changes made to it.
				Dic = dic;
				this.PathKind = Utils.Get<int>(dic, "PathKind");
				this.BirthTime = Utils.Get<int>(dic, "BirthTime");
				this.ListFish = new List<FishInfo>();
				var fs = Utils.Get<List<System.Object>>(dic, "ListFish");
				// Each fish gets only id, kind and special kind. Pos stays Vector3.zero and the
				// other FishInfo fields keep their defaults, because FishInfo.Parse is not used
				// here.
				foreach (Dictionary<string, object> f in fs)
				{
					this.ListFish.Add(
						new FishInfo()
						{
							FishId = Utils.Get<int>(f, "FishID"),
							FishKind = Utils.Get<int>(f, "FishKind"),
							SpecialKind = Utils.Get<int>(f, "SpecialKind")
						});
				}
				return this;
			}
			public Dictionary<string, object> TraceDictionary()
            {
				return Dic;
            }
			public string Trace()
			{
				return "Path kind: " + PathKind
						  + "\nBirth time: " + BirthTime;
			}
		}


		public class BossFishInfo
        {
			public int FishId;
			public int FishKind;
			public int PathKind;
			public long BirthTime;
			public int ItemId;
			public BossFishInfo()
            {

            }
			public BossFishInfo Parse(Dictionary<string, object> dic)
			{
				// Keys differ from FishInfo: the id comes from BossID and the path from
				// BossPathKind. BirthTime is read as int and then widened to long.
				this.FishId = Utils.Get<int>(dic, "BossID");
				this.FishKind = Utils.Get<int>(dic, "FishKind");
				this.PathKind = Utils.Get<int>(dic, "BossPathKind");
				this.BirthTime = Utils.Get<int>(dic, "BirthTime");
				this.ItemId = Utils.Get<int>(dic, "ItemID");
				return this;
			}

			public string Trace()
			{
				return "Fish id: " + FishId + "\nFish kind: " + FishKind
						  + "\nPath kind: " + PathKind
						  + "\nBirth time: " + BirthTime
						  + "\n Item id: " + ItemId;
			}
        }

		public class UserGiftPosition
        {

			public List<Vector3> UserPositions;

			public float AppearTime;
			public UserGiftPosition()
            {

            }
			public UserGiftPosition Parse(Dictionary<string, object> dic)
            {
				UserPositions = new List<Vector3>();
				var dataList = Utils.Get<List<object>>(dic, "data");
				var userPostionsList = new List<object>();
				this.AppearTime = Utils.Get<float>(dic, "appear_time");
				// Each pass replaces the list, so only the last element of data contributes
				// positions. An empty data list leaves UserPositions empty.
				foreach (Dictionary<string, object> p in dataList)
				{
					userPostionsList = Utils.Get<List<object>>(p, "user_position");
				}

				foreach (var item in userPostionsList)
                {
					// Each element is turned into text with ToString before StringConverter splits
					// it.
					this.UserPositions.Add(StringConverter(item.ToString()));
				}

				return this;
			}

			/// <summary>
			/// Expects "x:y:z", for example "1.5:2:0" gives (1.5, 2, 0). With fewer than three
			/// parts it returns Vector3.zero. float.Parse reads the server's dot decimals whatever the
			/// device culture, and throws on non-numeric parts.
			/// </summary>
			private Vector3 StringConverter(string input)
            {
				string[] positions = input.Split(':');
				Vector3 position = Vector3.zero;
				// More than three parts also pass this check and the extra parts are ignored, so
				// "1:2:3:4" gives (1, 2, 3).
				if (positions.Length > 2)
				{
					position = new Vector3(float.Parse(positions[0], CultureInfo.InvariantCulture), float.Parse(positions[1], CultureInfo.InvariantCulture), float.Parse(positions[2], CultureInfo.InvariantCulture));
				}
				return position;
			}
        }


		public class BuyMoreData
        {
			public int ID;
			public int TimeBuy;
			public long GoldBattleReceive;
			public long BulletReceive;
			public int RequireVIP;
			public long Cost;
			public int CostCurrency;
			public BuyMoreData()
            {

            }
			public BuyMoreData Parse(Dictionary<string, object> data)
            {
				// ID comes from buy_more_id and CostCurrency from cost_type; the other fields
				// match their keys.
				this.ID = Utils.Get<int>(data, "buy_more_id");
				this.TimeBuy = Utils.Get<int>(data, "time_buy");
				this.GoldBattleReceive = Utils.Get<long>(data, "gold_battle_receive");
				this.BulletReceive = Utils.Get<long>(data, "bullet_receive");
				this.RequireVIP = Utils.Get<int>(data, "require_vip");
				this.Cost = Utils.Get<long>(data, "cost");
				this.CostCurrency = Utils.Get<int>(data, "cost_type");
				return this;
            }
		}

		public class SkillItemData : ItemData
		{
			public float AffectDuration;
			public float TargetDuration;
			public int MaxCatchFish;
			public float TimeBetweenShoot;
			public int Type;
			public SKILL_EFFECT_TYPE EffectType;
			public float EffectValue;
			public string Name;
			public int NumberItemRequire;
			public string Asset_Skill;
			public bool IsEffectOnBoss;
			public bool IsEffectOnParadeFish;
			public SkillItemData()
			{

			}
			public SkillItemData(Dictionary<string, object> dic)
			{
				// The inherited Parse runs first, so base fields are set before the skill-specific
				// ones. The parameterless constructor runs neither.
				this.Parse(dic);
				// Both durations are read as int and then stored in float fields.
				this.AffectDuration = Utils.Get<int>(dic, "affect_duration");
				this.TargetDuration = Utils.Get<int>(dic, "target_duration");
				this.MaxCatchFish = Utils.Get<int>(dic, "max_catch_fish");
				this.TimeBetweenShoot = Utils.Get<float>(dic, "time_between_shoot");
				this.Type = Utils.Get<int>(dic, "Type");
				this.EffectType = (SKILL_EFFECT_TYPE)Utils.Get<int>(dic, "effect_type", true);
				this.EffectValue = Utils.Get<float>(dic, "effect_value");
				this.Name = Utils.Get<string>(dic, "name");
				this.NumberItemRequire = Utils.Get<int>(dic, "number_item_require");
				this.Asset_Skill = Utils.Get<string>(dic, "asset_skill");
				// Both effect flags are optional ints converted by Utils.ToBool, and they stay
				// false when missing.
				if (dic.ContainsKey("is_effect_on_boss")) this.IsEffectOnBoss = Utils.ToBool(Utils.Get<int>(dic, "is_effect_on_boss"));
				if (dic.ContainsKey("is_effect_on_parade")) this.IsEffectOnParadeFish = Utils.ToBool(Utils.Get<int>(dic, "is_effect_on_parade"));
			}

			/// <summary>
			/// Refreshes only the inherited Quantity, ColorType and Id; every skill-specific field
			/// keeps its parsed value.
			/// </summary>
			public void Update(Dictionary<string, object> data)
			{
				this.Quantity = Utils.Get<int>(data, "quantity");
				this.ColorType = Utils.Get<int>(data, "color");
				this.Id = Utils.Get<int>(data, "id");
			}
		}

		public class IngameSkillData
        {
			public int ID;
			public int Pos;
			public string Name;
			public string PrefabName;
			public string Asset;
			public EnumIngameSkillType SkillType;
			public int SkillID;
			public List<IngameSkillData> ListSkillItems;

			public IngameSkillData()
            {

            }

			public IngameSkillData Parse(Dictionary<string, object> data)
            {
				this.ID = Utils.Get<int>(data, "id");
				this.Pos = Utils.Get<int>(data, "pos");
				this.Name = Utils.Get<string>(data, "name");
				// PrefabName is read from the type key.
				this.PrefabName = Utils.Get<string>(data, "type");
				this.Asset = Utils.Get<string>(data, "asset");
				this.SkillType = (EnumIngameSkillType)Utils.Get<int>(data, "skill_function");
				this.SkillID = Utils.Get<int>(data, "skill_id");
				this.ListSkillItems = new List<IngameSkillData>();
				// list_skills holds entries of the same shape, parsed recursively so each child
				// can carry its own list_skills. A null list leaves ListSkillItems empty.
				var listskill = Utils.Get<List<System.Object>>(data, "list_skills");
				if(listskill != null)
                {
					foreach (Dictionary<string, object> s in listskill)
					{
						this.ListSkillItems.Add(new IngameSkillData().Parse(s));
					}
				}

				return this;
            }

		}

		public class BroadcastInfo
		{
			public int Interval;
			public int Priority;
			public string Message;
			public string UrlLink;

			public BroadcastInfo()
            {

            }

			public BroadcastInfo Parse(Dictionary<string, object> dic)
			{
				// Keys here are capitalised (Interval, Priority, Msg, UrlLink), unlike the
				// snake_case keys of most other types here.
				this.Interval = Utils.Get<int>(dic, "Interval");
				this.Priority = Utils.Get<int>(dic, "Priority");
				this.Message = Utils.Get<string>(dic, "Msg");
				this.UrlLink = Utils.Get<string>(dic, "UrlLink");

				return this;
			}
		}

		/// <summary>
		/// Item id plus a countdown that drains in real time. _expValue is the amount last set and
		/// _startTime the realtimeSinceStartup moment it was set.
		/// </summary>
		public class EquimentItem
		{
			public int Id;
			private long _expValue;
			private float _startTime;
				
			public EquimentItem()
			{

			}
			public EquimentItem Parse(Dictionary<string, object> data)
			{
				this.Id = Utils.Get<int>(data, "id");
				// Assigning through the property, not the field, also records the start time, so
				// the countdown begins at parse time.
				this.ExpValue = Utils.Get<int>(data, "exp_value");
				return this;
			}

			/// <summary>
			/// True when the stored amount was 0 or negative, or when part of a positive amount
			/// still remains. For example, 100 set at t=10 s gives true at t=60 s and false at
			/// t=115 s.
			/// </summary>
			public bool IsUnclock()
            {
				return _expValue <= 0 || ExpValue > 0;
			}

			/// <summary>
			/// The getter returns the stored amount minus the seconds since it was set, clamped at
			/// 0 and truncated. For example, 100 set at t=10.0 and read at t=35.5 gives 64.5,
			/// returned as 64. realtimeSinceStartup is not affected by Time.timeScale.
			/// </summary>
			public long ExpValue
			{
				get {
					float timePassed = UnityEngine.Time.realtimeSinceStartup - this._startTime;
					float exp = this._expValue - timePassed;
					if (exp < 0) exp = 0;
					return (long)exp;
				}
				set {
					this._expValue = value;
					this._startTime = UnityEngine.Time.realtimeSinceStartup;
				}
			}


		}

		public class SkillHintData
		{
			public int id;
			public string Loc_id;
			public string Color_id;
			public SkillHintData()
			{

			}
			/// <summary>
			/// The colour is kept as the raw color_id string; nothing is resolved here.
			/// </summary>
			public SkillHintData Parse(Dictionary<string, object> data)
			{
				this.id = Utils.Get<int>(data, "id");
				this.Loc_id = Utils.Get<string>(data, "loc_id");
				this.Color_id = Utils.Get<string>(data, "color_id");
				return this;
			}
		}
	}
}
