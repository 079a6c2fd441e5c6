// The host's prefabs and Resources (part of the scene, see Scene.cs): ships and their wrecks,
// planet bodies, the planet, belt, pickups, bolts, bosses, cows and effects, with blank
// placeholders for art. Values the scripts do not fix (sizes, drag, speeds) are chosen so that
// play works.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scene
{
    public class Prefabs
    {
        public GameObject effect;
        public GameObject planet;
        public GameObject belt;
        public GameObject crabBoss;
        public GameObject ufoBoss;
        public GameObject playerBolt;
        public GameObject enemyBolt;
        public GameObject crystal;
        public GameObject shield;
        public GameObject coin;
        public GameObject hazard;
        public GameObject cow;
    }

    private static T Trigger<T>(GameObject go) where T : Collider
    {
        T c = Add<T>(go);
        c.isTrigger = true;
        return c;
    }

    private static Rigidbody Body(GameObject go, bool gravity, float drag)
    {
        Rigidbody rb = Add<Rigidbody>(go);
        rb.useGravity = gravity;
        rb.drag = drag;
        return rb;
    }

    private static ParticleSystem Particles(string name, Transform parent)
    {
        return Add<ParticleSystem>(Obj(name, parent));
    }

    // A ship: root renderer, [0] shield, [1] exhaust (two particle systems), [2] invulnerability.
    private static GameObject Ship(string key)
    {
        GameObject ship = Obj(key);
        Add<MeshRenderer>(ship);
        Obj(key + "_Shield", ship.transform);
        GameObject exhaust = Obj(key + "_Exhaust", ship.transform);
        for (int i = 0; i < 2; i++)
        {
            ParticleSystem.MainModule main = Particles(key + "_Exhaust_" + i, exhaust.transform).main;
            main.startSpeed = 1f;
        }
        Obj(key + "_Invuln", ship.transform);
        return ship;
    }

    // A wreck: an ExplosionController pushing the debris pieces (Rigidbody, FadeOut two levels deep).
    private static GameObject Wreck(string key)
    {
        GameObject wreck = Obj(key + "_broken");
        ExplosionController explosion = Add<ExplosionController>(wreck);
        explosion.explosionLoc = wreck.transform;
        explosion.radius = 3f;
        explosion.power = 2f;
        GameObject pieces = Obj(key + "_broken_Pieces", wreck.transform);
        for (int i = 0; i < 4; i++)
        {
            float angle = i * Mathf.PI / 2f;
            GameObject piece = Obj(key + "_Debris_" + i, pieces.transform);
            piece.transform.localPosition = new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0f) * 0.3f;
            Add<MeshRenderer>(piece);
            Add<SphereCollider>(piece).radius = 0.1f;
            Body(piece, false, 0.5f);
            Add<FadeOut>(piece);
        }
        return wreck;
    }

    private static GameObject Effect(string name)
    {
        GameObject fx = Obj(name);
        Add<ParticleSystem>(fx);
        return Prefab(fx);
    }

    private static Prefabs BuildPrefabs()
    {
        var p = new Prefabs();
        p.effect = Effect("Explosion");

        foreach (string key in ShipKeys)
        {
            Resources.Register(key, Prefab(Ship(key)));
            Resources.Register(key + "_broken", Prefab(Wreck(key)));
        }

        p.coin = Obj("CoinPickup", null, "Coin");
        Add<MeshRenderer>(p.coin);
        Trigger<SphereCollider>(p.coin).radius = 0.3f;
        PickupController coinPickup = Add<PickupController>(p.coin);
        Prefab(p.coin);
        p.crystal = Obj("CrystalPickup", null, "Crystal");
        Add<MeshRenderer>(p.crystal);
        Trigger<SphereCollider>(p.crystal).radius = 0.3f;
        PickupController crystalPickup = Add<PickupController>(p.crystal);
        Add<rotateScript>(p.crystal);
        Prefab(p.crystal);
        foreach (PickupController pc in new[] { coinPickup, crystalPickup })
        {
            pc.hazardExplosion = p.effect;
            pc.rewardCoin = p.coin;
            pc.rewardFuel = p.crystal;
        }
        p.shield = Obj("ShieldPickup", null, "Shield");
        Trigger<SphereCollider>(p.shield).radius = 0.3f;
        Add<PickupController>(p.shield).hazardExplosion = p.effect;
        Prefab(p.shield);
        p.hazard = Obj("VolcanicHazard", null, "Hazard");
        Trigger<SphereCollider>(p.hazard).radius = 0.2f;
        PickupController hazard = Add<PickupController>(p.hazard);
        hazard.hazardExplosion = p.effect;
        hazard.rewardCoin = p.coin;
        hazard.rewardFuel = p.crystal;
        Prefab(p.hazard);

        p.playerBolt = Bolt("PlayerBolt", "PlayerBolt", p);
        // A fighter's bolt finds its owner by a collider named "Enemy…" within 0.2 of it, so its
        // own name must not start with "Enemy".
        p.enemyBolt = Bolt("FighterBolt", "EnemyBolt", p);

        // Planet bodies, loaded by name: the tagged collider sits on the body root.
        foreach (string name in BodyNames)
        {
            GameObject body = Obj(name, null, "RootPlanet");
            Add<MeshRenderer>(body);
            Trigger<SphereCollider>(body).radius = 0.9f;
            Resources.Register(name, Prefab(body));
        }
        GameObject hole = Obj("Planet_BlackHole", null, "BlackHole");
        Trigger<SphereCollider>(hole).radius = 0.9f;
        Resources.Register("Planet_BlackHole", Prefab(hole));
        GameObject volcanic = Obj("Planet_Volcanic", null, "Volcanic");
        Trigger<SphereCollider>(volcanic).radius = 0.9f;
        Obj("Vent_0", volcanic.transform).transform.localPosition = new Vector3(0f, 0.9f, 0f);
        Obj("Vent_1", volcanic.transform).transform.localPosition = new Vector3(0f, -0.9f, 0f);
        Resources.Register("Planet_Volcanic", Prefab(volcanic));
        Resources.Register("SpaceStationMaster", Prefab(Station(p)));

        // The planet: trigger on the root, [0] rings (inner, mid, outer with the tap disc), [1] body placeholder.
        p.planet = Obj("Planet", null, "Planet");
        Trigger<SphereCollider>(p.planet).radius = 2.1f;
        PlanetController planet = Add<PlanetController>(p.planet);
        planet.rotateSpeed = 20f;
        planet.planetExplosion = p.effect;
        planet.blackHoleExplosion = p.effect;
        planet.VolcanicHazard = p.hazard;
        GameObject rings = Obj("RingMaster", p.planet.transform);
        Add<MeshRenderer>(Obj("InnerRing", rings.transform));
        Add<MeshRenderer>(Obj("MidRing", rings.transform));
        GameObject outer = Obj("OuterRing", rings.transform);
        Add<MeshRenderer>(outer);
        Trigger<BoxCollider>(outer).size = new Vector3(4.6f, 4.6f, 0.02f);
        Obj("PlanetBody", p.planet.transform);
        Prefab(p.planet);

        // Asteroid belt: every child an asteroid.
        p.belt = Obj("AsteroidBelt", null, "AsteroidBelt");
        Trigger<BoxCollider>(p.belt).size = new Vector3(12f, 1f, 1f);
        Add<BeltController>(p.belt);
        for (int i = 0; i < 6; i++)
        {
            GameObject rock = Obj("Asteroid_" + i, p.belt.transform, "Asteroid");
            rock.transform.localPosition = new Vector3(-5f + 2f * i, 0f, 0f);
            Trigger<SphereCollider>(rock).radius = 0.3f;
            Add<AsteroidController>(rock).hazardExplosion = p.effect;
        }
        Prefab(p.belt);

        p.cow = Obj("Cow", null, "Cow");
        Trigger<SphereCollider>(p.cow).radius = 0.3f;
        Body(p.cow, false, 0f);
        Obj("CowModel", p.cow.transform);
        CowController cow = Add<CowController>(p.cow);
        cow.cowExplosion = p.effect;
        cow.rewardCoin = p.coin;
        cow.rewardFuel = p.crystal;
        Prefab(p.cow);

        p.crabBoss = CrabBoss(p);
        p.ufoBoss = UfoBoss(p);
        return p;
    }

    private static GameObject Bolt(string name, string tag, Prefabs p)
    {
        GameObject bolt = Obj(name, null, tag);
        Trigger<SphereCollider>(bolt).radius = 0.1f;
        Body(bolt, false, 0f);
        BoltController b = Add<BoltController>(bolt);
        b.speed = 12f;
        b.boltVelInOrbit = 200f;
        b.bossDeflection = p.effect;
        b.laserExplosion = p.effect;
        b.hazardExplosion = p.effect;
        b.rewardCoin = p.coin;
        b.rewardFuel = p.crystal;
        b.rewardShield = p.shield;
        return Prefab(bolt);
    }

    // The space station body: the controller on a child (its trigger), the spinning outer ring
    // whose [0] explosion window has a BoxCollider, and the explosion transforms.
    private static GameObject Station(Prefabs p)
    {
        GameObject master = Obj("SpaceStationMaster", null, "SpaceStation");
        Trigger<SphereCollider>(master).radius = 0.9f;
        GameObject station = Obj("SpaceStation", master.transform);
        Trigger<SphereCollider>(station).radius = 1f;
        SpaceStationController s = Add<SpaceStationController>(station);
        s.stationMaster = master;
        s.stationCore = Obj("StationCore", station.transform);
        s.stationOuterRing = Obj("StationOuterRing", station.transform);
        Add<BoxCollider>(Obj("StationExplosionWindow", s.stationOuterRing.transform)).size = new Vector3(0.5f, 0.5f, 0.5f);
        s.hazardExplosion = p.effect;
        s.planetExplosion = p.effect;
        s.explosionPanel_01 = Obj("ExplosionPanel_01", station.transform).transform;
        s.explosionPanel_02 = Obj("ExplosionPanel_02", station.transform).transform;
        s.explosionRing_01 = Obj("ExplosionRing_01", station.transform).transform;
        s.explosionRing_02 = Obj("ExplosionRing_02", station.transform).transform;
        s.explosionRing_03 = Obj("ExplosionRing_03", station.transform).transform;
        s.explosionRing_04 = Obj("ExplosionRing_04", station.transform).transform;

        // The station's fighter, outside the station's trigger and inside the planet's, so it
        // enters the planet's orbit as it launches.
        GameObject fighter = Obj("EnemyFighter", master.transform, "Enemy");
        fighter.transform.localPosition = new Vector3(1.1f, 1.1f, 0f);
        Trigger<SphereCollider>(fighter).radius = 0.25f;
        Body(fighter, false, 0.5f);
        Add<MeshRenderer>(Obj("FighterModel", fighter.transform));
        EnemyBehavior enemy = Add<EnemyBehavior>(fighter);
        enemy.enemyExplosion = p.effect;
        enemy.shot = p.enemyBolt;
        return master;
    }

    private static Material[] BossMaterials(string name)
    {
        var list = new Material[5];
        for (int i = 0; i < 5; i++)
        {
            list[i] = new Material(name + "_" + i);
            list[i].SetColor("_EmissionColor", Color.white);
        }
        return list;
    }

    // The Crabship: [0] force field holding the body [0][0] (DeflectShot, three damage stages),
    // [1]..[6] leg pivots, each [k][0] femur and [k][0][0] blade with its "ProjectileHit" collider,
    // a deflecting edge and three damage stages. The boss spawns turned (90, 180, 0), so its local
    // z runs down the screen and its local x is mirrored: the top tier sits highest, the left legs
    // on the left, and the blades reach 1 to 1.2 to either side of the body, where bolts from below
    // hit them (their projectiles drop from there and outward). A closed bottom blade folds in
    // behind the body.
    private static GameObject CrabBoss(Prefabs p)
    {
        GameObject boss = Obj("Ship_Boss");
        GameObject field = Obj("Ship_Boss_Field", boss.transform);
        Add<ForceField3Y3>(field).effectOn = true;
        GameObject body = Obj("Ship_Boss_Body", field.transform, "DeflectShot");
        Add<MeshRenderer>(body);
        Trigger<SphereCollider>(body).radius = 0.5f;
        for (int i = 0; i < 3; i++)
        {
            Particles("Ship_Boss_BodyDamage_" + i, body.transform);
        }
        string[] legs = { "TopL", "TopR", "MidL", "MidR", "BotL", "BotR" };
        for (int k = 0; k < legs.Length; k++)
        {
            float side = k % 2 == 0 ? 1f : -1f;
            GameObject pivot = Obj("Leg" + legs[k], boss.transform);
            pivot.transform.localPosition = new Vector3(0.5f * side, 0f, -0.6f + 0.6f * (k / 2));
            GameObject femur = Obj("Femur" + legs[k], pivot.transform);
            Add<MeshRenderer>(femur);
            GameObject blade = Obj("Blade" + legs[k], femur.transform);
            blade.transform.localPosition = new Vector3(0.7f * side, 0f, 0f);
            Add<MeshRenderer>(blade);
            Trigger<SphereCollider>(Obj("ProjectileHit", blade.transform, "BossArm")).radius = 0.45f;
            GameObject edge = Obj("BladeEdge" + legs[k], blade.transform, "BossArm");
            edge.transform.localPosition = new Vector3(0.6f * side, 0f, 0f);
            Trigger<SphereCollider>(edge).radius = 0.12f;
            for (int i = 0; i < 3; i++)
            {
                Particles("Blade" + legs[k] + "_Damage_" + i, blade.transform);
            }
        }
        BossController c = Add<BossController>(boss);
        c.legSpeed = 1f;
        c.openDelay = 0.5f;
        c.closeDelay = 1f;
        c.fireDelay = 1f;
        c.bodyExplosion = p.effect;
        c.legExplosion = p.effect;
        c.legExplosion_minor = p.effect;
        c.bossDeflection = p.effect;
        c.laserExplosion = p.effect;
        c.legHitPoints = 4;
        c.bodyHitPoints = 8;
        c.materlialList = BossMaterials("CrabMaterial");
        c.projectileList = new GameObject[8];
        for (int i = 0; i < 8; i++)
        {
            GameObject shot = Obj("BossProjectile_" + i, null, "BossProjectile");
            // Nothing moves the projectiles but their Rigidbody: they fall toward the rocket.
            Trigger<SphereCollider>(shot).radius = 0.08f;
            Body(shot, true, 1f);
            PickupController pc = Add<PickupController>(shot);
            pc.hazardExplosion = p.effect;
            pc.rewardCoin = p.coin;
            pc.rewardFuel = p.crystal;
            c.projectileList[i] = Prefab(shot);
        }
        c.versionText = Label("Ship_Boss_Version", Ui("Ship_Boss_Canvas", boss.transform, 0f, 0f, 2f, 1f).transform, "");
        return Prefab(boss);
    }

    // The UFO: force field and trigger on the root, [0] the ship, a health Slider on its own
    // canvas ([1][0] the fill), the spin particles and the version text.
    private static GameObject UfoBoss(Prefabs p)
    {
        GameObject ufo = Obj("Ship_Boss_UFO_Parent");
        Add<ForceField3Y3>(ufo);
        Trigger<SphereCollider>(ufo).radius = 1.5f;
        Add<MeshRenderer>(Obj("Ship_Boss_UFO", ufo.transform));
        GameObject canvas = Ui("UFOHealthCanvas", ufo.transform, 0f, 2f, 3f, 0.5f);
        GameObject sliderObject = Ui("UFOHealthSlider", canvas.transform);
        Slider slider = Add<Slider>(sliderObject);
        Img("UFOHealthBackground", sliderObject.transform);
        GameObject fillArea = Ui("UFOHealthFillArea", sliderObject.transform);
        Img("UFOHealthFill", fillArea.transform);
        BossControllerUFO c = Add<BossControllerUFO>(ufo);
        c.bodyExplosion = p.effect;
        c.deflectionExplosion = p.effect;
        c.laserExplosion = p.effect;
        c.projectileList = new[] { p.cow };
        c.slider_UFOHealth = slider;
        c.baseUFOHealth = 12f;
        c.invulnPop = Particles("UFOInvulnPop", ufo.transform);
        c.spinLoop = Particles("UFOSpinLoop", ufo.transform);
        c.versionText = Label("UFOVersion", canvas.transform, "");
        c.materlialList = BossMaterials("UFOMaterial");
        return Prefab(ufo);
    }
}
