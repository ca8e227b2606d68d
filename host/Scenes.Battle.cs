// The battle scene "hocofugu": the block field under the camera's zero point, the player, header and
// footer, the panels ShootUpManager finds by name, pause and give up, and the prefabs the battle
// code instantiates.
using UnityEngine;

public static partial class Scenes
{
	static partial void BattlePrefabs()
	{
		// Add runs Fill on Block after init, so imageSprite and hideSprite come back as blank
		// children named after those fields, and only then get their renderers.
		GameObject block = Make.Obj("Block");
		block.tag = "Block";
		block.layer = LayerMask.NameToLayer("Block");
		block.Add<BoxCollider2D>(c => c.size = new Vector2(0.87f, 1f));
		Block b = block.Add<Block>();
		b.imageSprite.Add<SpriteRenderer>();
		// Only the hidden face gets a sprite here; the image renderer starts with none.
		b.hideSprite.Add<SpriteRenderer>(s => s.sprite = new Sprite { name = "Sprite/block_hide" });
		// The finished object is stored under this path, which is the entry the battle code
		// instantiates blocks from.
		Engine.RegisterPrefab("Prefab/Block", block);

		GameObject bullet = Make.Obj("PlayerBullet");
		bullet.Add<SpriteRenderer>();
		bullet.Add<Bullet>();
		Engine.RegisterPrefab("Prefab/PlayerBullet", bullet);

		// A drop waits for its delay before it can be picked up by touch or magnet.
		GameObject drop = Make.Obj("Drop");
		drop.Add<BoxCollider2D>();
		drop.Add<SpriteRenderer>(s => s.sprite = new Sprite { name = "Sprite/drop" });
		drop.Add<DropItem>(d => d.delay = 0.5f);
		Engine.RegisterPrefab("Prefab/Drop", drop);

		// OpenExp and StraightExp are the same starter as ExplosionStarter, with one flag set
		// each: isOpen or isStraight.
		Engine.RegisterPrefab("Prefab/ExplosionStarter", Make.Obj("ExplosionStarter").Add<ExplosionStarter>().gameObject);
		Engine.RegisterPrefab("Prefab/ExplosionNode", Make.Obj("ExplosionNode").Add<ExplosionNode>().gameObject);
		Engine.RegisterPrefab("Prefab/OpenExp", Make.Obj("OpenExp").Add<ExplosionStarter>(s => s.isOpen = true).gameObject);
		Engine.RegisterPrefab("Prefab/StraightExp", Make.Obj("StraightExp").Add<ExplosionStarter>(s => s.isStraight = true).gameObject);
		// The bomb's trigger (tag BombExp, which costs the player a bullet) is on for a few frames
		// before its starter spreads the blast and parks the object in the pool.
		GameObject bomb = Make.Obj("BombExp");
		bomb.tag = "BombExp";
		BoxCollider2D trigger = bomb.Add<BoxCollider2D>(c => c.enabled = false);
		bomb.Add<ExplosionStarter>(s => s.delay = 0.1f);
		// Init runs before Fill, so the collider field keeps the disabled trigger above instead of
		// getting a blank child's collider.
		bomb.Add<Explosion>(e => { e.collider = trigger; e.delay = 0; });
		Engine.RegisterPrefab("Prefab/BombExp", bomb);

		foreach (string plate in new[] { "plate_magnet", "plate_rush" })
		{
			GameObject p = Make.Obj(plate);
			// Each plate gets a sprite 40 high, a texture, a slider child named guage_game and a
			// label showing the plate's own name.
			p.Add<UISprite>(s => s.height = 40);
			p.Add<UITexture>();
			// AddComponent bypasses Make.Add and so skips Fill, which leaves FollowUI's unset
			// object fields null with no blank children.
			p.AddComponent<FollowUI>();
			Make.Obj("guage_game", p).Add<UISlider>();
			Make.Label(p, "label", plate);
			Engine.RegisterPrefab("Prefab/Player/" + plate, p);
		}
		GameObject effectLabel = Make.Obj("EffectLabel");
		effectLabel.Add<UILabel>();
		effectLabel.Add<UISprite>();
		effectLabel.AddComponent<FollowUI>();
		Engine.RegisterPrefab("Prefab/Effect/EffectLabel", effectLabel);

		// Each effect is an empty object named after the part past the first slash. For
		// Effect/CapsuleEffect, IndexOf gives 6 and Substring(7) yields CapsuleEffect. With no
		// slash, IndexOf gives -1 and Substring(0) keeps the whole name. The registered path
		// always keeps the full string.
		foreach (string effect in new[] { "BomEffect", "BulletUp", "Effect/CapsuleEffect", "LightningEffect", "BeamEffect", "SosEffect_2",
			"SuperBombEffect", "Effect/BulletUpEffect", "BBardEffect", "DustBreakEffect", "SilverStarEffect", "GoldStarEffect", "EmelEffect",
			"RubyEffect", "CrystalEffect", "Effect/GetMagnetEffect", "BreakCEffect", "BreakBEffect", "KnockEffect", "BooEffect",
			"Effect/img_wormhole_in_fx_ps" })
			Engine.RegisterPrefab("Prefab/" + effect, Make.Obj(effect.Substring(effect.IndexOf('/') + 1)));
	}

	static partial void Battle()
	{
		// The camera puts the field's zero point at the bottom-left of the view; blocks sit in
		// game pixels / 100 from there.
		GameObject field = Make.Obj("GameField");
		GameObject cam = Make.MainCamera();
		cam.Add<camera>(c => c.zeroPointObject = field);

		GameObject bg = Make.Obj("BackGround", field);
		// x 3.2 is the middle of the 6.4-wide strip that the destroy area below spans.
		bg.transform.localPosition = new Vector3(3.2f, 65.1f, 0);
		SpriteRenderer bgImage = bg.Add<SpriteRenderer>(s => s.sprite = new Sprite { name = "Sprite/bg/m_01" });
		// The sprite made from a name alone has its texture height set to 1136 pixels, which is
		// 11.36 at the field's scale of pixels / 100.
		bgImage.sprite.texture.height = 1136;
		SpriteRenderer bgNext = Make.Obj("bg_next", bg).Add<SpriteRenderer>();
		// Both renderers are handed over in init, before Fill, so ScrollBackGround gets these two
		// rather than blank children.
		bg.Add<ScrollBackGround>(s => { s.bg = bgImage; s.bgNext = bgNext; });
		GameObject pre = Make.Obj("bg_pre", field);
		pre.transform.localPosition = new Vector3(3.2f, 2f, 0);
		Make.Obj("start_img", pre);
		GameObject blockNode = Make.Obj("BlockNode", field);
		GameObject destroy = Make.Obj("DestroyArea", field);
		destroy.transform.localPosition = new Vector3(3.2f, 0, 0);
		// Centered at x 3.2 and 6.4 wide, the strip runs from 0 to 6.4 along the field's bottom
		// edge and is 0.2 tall.
		BoxCollider2D destroyArea = destroy.Add<BoxCollider2D>(c => c.size = new Vector2(6.4f, 0.2f));
		destroy.Add<DestroyArea>();
		GameObject finishPoint = Make.Obj("FinishPoint", field);
		// 5.68 is half of 11.36, the background's 1136 pixels / 100.
		finishPoint.transform.localPosition = new Vector3(3.2f, 5.68f, 0);

		GameObject player = Make.Obj("Player");
		player.tag = "Player";
		player.Add<BoxCollider2D>(c => c.size = new Vector2(0.5f, 0.5f));
		// The renderer is added to the player object itself inside init, so Fill finds image
		// already set and makes no child for it.
		player.Add<ShootUpPlayer>(p => p.image = player.Add<SpriteRenderer>());

		GameObject ui = Make.Obj("UIRoot");
		UIRoot root = ui.Add<UIRoot>();
		ui.Add<fitScreen>(f => f.uiRoot = root);
		Make.Obj("UICamera", ui).Add<UICamera>();
		Make.Obj("EffcectUIPanel", ui).Add<UIPanel>();

		GameObject header = Make.Obj("Header", ui);
		GameObject footer = Make.Obj("Footer", ui);
		GameObject mission = Make.Obj("mission_panel", ui);
		GameObject pause = Make.Obj("Pause", header);
		// The centered pause icon starts inactive and is handed to Pause.
		GameObject pauseIcon = Make.Obj("PauseIcon", ui, false);
		Make.Label(pauseIcon, "label", "PAUSE");
		pause.Add<Pause>(p => p.centerPauseIcon = pauseIcon);
		Make.Obj("GiveUp", header).Add<GiveUp>();
		// Each of these panels carries only a label bearing its own name, which is enough for the
		// lookup by name.
		foreach (string panel in new[] { "mission_complete", "mission_clear", "Emergency" })
			Make.Label(Make.Obj(panel, ui), "label", panel);
		GameObject gameover = Make.Obj("gameover", ui);
		Make.Label(gameover, "label", "gameover");
		gameover.Add<GameOverPanel>();

		MapDataManager map = Make.Obj("MapDataManager").Add<MapDataManager>();
		Make.Obj("ExplodeStarterPooler").Add<ExplodeStarterPooler>();
		Make.Obj("ExplosionNodePooler").Add<ExplosionNodePooler>();
		// Every reference here is set in init, before Fill runs, so Fill only gives blank children
		// to ShootUpManager fields this block leaves unset. Header and footer get labels with the
		// same names; only their parents tell them apart.
		Make.Obj("ShootUpManager").Add<ShootUpManager>(m =>
		{
			m.player = player;
			m.blockNode = blockNode;
			m.backGround = bg;
			m.destroyArea = destroyArea;
			m.mapDataManager = map;
			m.screenManager = cam.GetComponent<ScreenManager>();
			m.uiroot = root;
			m.header = header.Add<Header>();
			m.LabelBulletHeader = Make.Label(header, "bullet").gameObject;
			// The tween is added disabled, so it does not run on its own.
			m.LabelBulletHeader.Add<TweenScale>(t => t.enabled = false);
			m.LabelDistanceHeader = Make.Label(header, "distance").gameObject;
			m.LabelNowMissionBlockHeader = Make.Label(header, "mission_now").gameObject;
			m.LabelMissionBlockHeader = Make.Label(header, "mission_count").gameObject;
			m.missionOrderSpriteHeader = Make.Obj("mission_block", header).Add<UITexture>().gameObject;
			m.bulletTypeIcon = Make.Obj("bullet_icon", header).Add<UITexture>();
			m.LabelBulletFooter = Make.Label(footer, "bullet").gameObject;
			m.LabelDistanceFooter = Make.Label(footer, "distance").gameObject;
			m.LabelNowMissionBlockFooter = Make.Label(footer, "mission_now").gameObject;
			m.LabelMissionBlockFooter = Make.Label(footer, "mission_count").gameObject;
			m.missiomOrderSpriteFooter = Make.Obj("mission_block", footer).Add<UITexture>().gameObject;
			m.cardLeftFooter = Make.Obj("card_left", footer).Add<UITexture>().gameObject;
			m.cardCenterFooter = Make.Obj("card_center", footer).Add<UITexture>().gameObject;
			m.cardRightFooter = Make.Obj("card_right", footer).Add<UITexture>().gameObject;
			m.LabelTitleMissionOrder = Make.Label(mission, "mission_text").gameObject;
			m.LabelTitleMissionReward = Make.Label(mission, "reward").gameObject;
			m.LabelTitleMissionSprite = Make.Obj("mission_block", mission).Add<UITexture>().gameObject;
			m.gameFinishPointObject = finishPoint;
			// As a child of the finish point with a zero local position, the effect sits at (3.2,
			// 5.68) in the field.
			m.gameFinishEffect = Make.Obj("FinishEffect", finishPoint);
		});
	}
}
