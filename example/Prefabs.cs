// The prefab templates that Resources.Load and the scripts' serialized prefab fields need, built the way
// the game's prefab files would hold them.
using UnityEngine;
using static WallBreaker.Example.Host;

namespace WallBreaker.Example
{
    public static class Prefabs
    {
        public static void Register()
        {
            Pool("Prefab/fragment_p", Fragment);
            Pool("Prefab/number_p", Number);
            Pool("Prefab/coin_p", Coin);
            Pool("Prefab/block_p", () => Block<Block>("block_p", "box", 1f));
            Pool("Prefab/middle_block_p", () => Block<Block>("middle_block_p", "middlebox", 3f, divideInto: 0));
            Pool("Prefab/big_block_p", () => Block<Block>("big_block_p", "bigbox", 6f, divideInto: 1));
            Pool("Prefab/black_block_p", () => Block<Block>("black_block_p", "blackbox", 4f, potencyMask: 3));
            Pool("Prefab/gen_block_p", () => Block<GenBlock>("gen_block_p", "genbox", 5f, makes: true));
            Pool("Prefab/ball_block_p", () => Block<Block>("ball_block_p", "ballbox", 0.5f));
            Pool("Prefab/red_block_p", () => Block<Block>("red_block_p", "box", 2f, potencyMask: 6));
            Pool("Prefab/blue_block_p", () => Block<Block>("blue_block_p", "box", 2f, blue: true, potencyMask: 9));
            Pool("Prefab/superbig_block_p", () => Block<Block>("superbig_block_p", "bigbox", 12f, divideInto: 2));
            Pool("Prefab/bigblack_block_p", () => Block<Block>("bigblack_block_p", "blackbox", 8f, divideInto: 3));
            Pool("Prefab/door_p", () => Block<DoorBlock>("door_p", "doorbox", 20f, tag: "door"));
        }

        private static void Pool(string path, System.Func<GameObject> make)
        {
            Engine.RegisterPrefab(path, Engine.BuildAsset(make));
        }

        public static GameObject Fragment()
        {
            GameObject go = Obj("fragment_p");
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<Fragment>();
            return go;
        }

        public static GameObject Number()
        {
            GameObject go = Obj("number_p");
            go.AddComponent<Animator>();
            DamageNumber number = go.AddComponent<DamageNumber>();
            for (int i = 0; i < 12; i++) Obj("digit" + i, go.transform).AddComponent<SpriteRenderer>();
            Set(number, "audioDie", Add<AudioSource>("audioDie", go.transform));
            return go;
        }

        public static GameObject Coin()
        {
            GameObject go = Obj("coin_p");
            go.tag = "coin";
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<CircleCollider2D>();
            go.AddComponent<Coin>();
            return go;
        }

        public static Tornado Tornado()
        {
            GameObject go = Obj("tornado");
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<Animator>();
            Scenes.Attack("tornadoAttack", go.transform, "tornado");
            Obj("fragments", go.transform).AddComponent<GenFragment>();
            return go.AddComponent<Tornado>();
        }

        public static GameObject Boom()
        {
            GameObject go = Obj("boom");
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<Animator>();
            go.AddComponent<BoxCollider2D>().size = Vector2.zero;
            go.AddComponent<Attack>().skillname = "skyfall";
            go.AddComponent<Boom>();
            return go;
        }

        public static GameObject FireWalkUnit()
        {
            GameObject go = Obj("fireWalkUnit");
            go.AddComponent<BoxCollider2D>().size = Vector2.zero;
            go.AddComponent<Attack>().skillname = "firewalk";
            go.AddComponent<FireUnit>();
            return go;
        }

        // The challenge's bosses: 0 dashes, 1 throws blocks, 2 divides into two parts and heals.
        public static Boss BossAsset(int kind)
        {
            return Engine.BuildAsset(() =>
            {
                GameObject go = Obj("boss" + kind);
                go.tag = "box";
                go.AddComponent<SpriteRenderer>();
                go.AddComponent<Animator>();
                go.AddComponent<Rigidbody2D>();
                go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 3f);
                Boss boss = go.AddComponent<Boss>();
                go.AddComponent<Damaged>();
                Obj("deathmark", go.transform).AddComponent<Deathmark>();
                Obj("number", go.transform).AddComponent<GenNumber>();
                for (int i = 0; i < 3; i++) Add<AudioSource>("sound" + i, go.transform);
                if (kind == 0) go.AddComponent<BossDash>();
                if (kind == 1) go.AddComponent<BossMakeBlockOnDamaged>();
                if (kind == 2)
                {
                    Set(go.AddComponent<BossDivide>(), "divideCount", 2);
                    Set(go.GetComponent<BossDivide>(), "dividePrefab", BossAsset(3));
                    go.AddComponent<BossRecovery>();
                    go.AddComponent<StateEventClip>().Init("heal", "Heal");
                }
                return boss;
            });
        }

        // A breakable box: the block script, its hit handling (Damaged) and the children these look up.
        public static GameObject Block<T>(string name, string sheet, float hpRate, int divideInto = -1, bool makes = false, bool blue = false, string tag = "box", int potencyMask = -1) where T : Block
        {
            GameObject go = Obj(name);
            go.tag = tag;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            T block = go.AddComponent<T>();
            Set(block, "sprites", Sprites(sheet));
            Set(block, "HpRate", hpRate);
            Set(block, "AddDamageMaskNum", potencyMask);
            go.AddComponent<Damaged>();
            if (divideInto >= 0) Set(go.AddComponent<BlockDivide>(), "poolIndex", divideInto);
            if (makes) go.AddComponent<BlockMake>();
            Obj("deathmark", go.transform).AddComponent<Deathmark>();
            Obj("number", go.transform).AddComponent<GenNumber>();
            Obj("coin", go.transform).AddComponent<GenCoin>();
            for (int i = 0; i < 3; i++) Add<AudioSource>("sound" + i, go.transform);
            if (blue) Obj("push", go.transform).AddComponent<BlueBox>();
            return go;
        }
    }
}
