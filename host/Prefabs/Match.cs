// Prefab data of the match: the characters (the preset AI_01..AI_40 and the player's models), the
// stadiums, the serve indicator, the name tag over a character, the effects (blank particles, the
// ball's thruster) and the cinematics controller that plays behind the info board.
using UnityEngine;
using UnityEngine.UI;

namespace Host.Prefabs
{
    /// <summary>
    /// Each method builds a new hierarchy from scratch on every call. A method tagged with several
    /// Prefab paths builds the same hierarchy for each of those paths, so all forty AI paths share
    /// one identical shape.
    /// </summary>
    public static class Match
    {
        // A character: its animator and hit adjustment, its hub (with the shuttle held to serve) and a
        // racquet; the hub adds the AI controller its side needs.
        [Prefab("Prefabs/Characters/AI_01"), Prefab("Prefabs/Characters/AI_02"), Prefab("Prefabs/Characters/AI_03"), Prefab("Prefabs/Characters/AI_04"), Prefab("Prefabs/Characters/AI_05"), Prefab("Prefabs/Characters/AI_06"), Prefab("Prefabs/Characters/AI_07"), Prefab("Prefabs/Characters/AI_08"),
         Prefab("Prefabs/Characters/AI_09"), Prefab("Prefabs/Characters/AI_10"), Prefab("Prefabs/Characters/AI_11"), Prefab("Prefabs/Characters/AI_12"), Prefab("Prefabs/Characters/AI_13"), Prefab("Prefabs/Characters/AI_14"), Prefab("Prefabs/Characters/AI_15"), Prefab("Prefabs/Characters/AI_16"),
         Prefab("Prefabs/Characters/AI_17"), Prefab("Prefabs/Characters/AI_18"), Prefab("Prefabs/Characters/AI_19"), Prefab("Prefabs/Characters/AI_20"), Prefab("Prefabs/Characters/AI_21"), Prefab("Prefabs/Characters/AI_22"), Prefab("Prefabs/Characters/AI_23"), Prefab("Prefabs/Characters/AI_24"),
         Prefab("Prefabs/Characters/AI_25"), Prefab("Prefabs/Characters/AI_26"), Prefab("Prefabs/Characters/AI_27"), Prefab("Prefabs/Characters/AI_28"), Prefab("Prefabs/Characters/AI_29"), Prefab("Prefabs/Characters/AI_30"), Prefab("Prefabs/Characters/AI_31"), Prefab("Prefabs/Characters/AI_32"),
         Prefab("Prefabs/Characters/AI_33"), Prefab("Prefabs/Characters/AI_34"), Prefab("Prefabs/Characters/AI_35"), Prefab("Prefabs/Characters/AI_36"), Prefab("Prefabs/Characters/AI_37"), Prefab("Prefabs/Characters/AI_38"), Prefab("Prefabs/Characters/AI_39"), Prefab("Prefabs/Characters/AI_40")]
        public static GameObject Character()
        {
            // The root is named "Character" whatever path is being built. PlayerCharacter reuses
            // this root, so player and AI characters share the same top-level components.
            GameObject root = Host.Build.Object("Character");
            root.AddComponent<Animator>();
            root.AddComponent<AnimationAdjustment>();
            root.AddComponent<CharAnimator>();
            // The holder is added before its fakeBall so that the field can be assigned right
            // away. The object is kept in that field rather than looked up by name.
            CharDataHolder holder = root.AddComponent<CharDataHolder>();
            // FakeBall is a direct child of the root, so it moves, turns and is destroyed with the
            // character.
            holder.fakeBall = Host.Build.Object("FakeBall", root.transform);
            // The offset is set in the root's local space, so FakeBall keeps this position
            // relative to the character wherever the root is placed or rotated.
            holder.fakeBall.transform.localPosition = new Vector3(-0.308f, 1.067f, 0.437f);
            // This Racquet hangs directly off the root. It is separate from the Racquet_Player
            // that CustomBody places at the end of the arm chain, so a player character carries
            // both.
            Host.Build.Object("Racquet", root.transform).AddComponent<MeshRenderer>();
            return root;
        }

        // The player's own character: a character with the customizable body that CustomizationLoad dresses.
        [Prefab("Prefabs/Characters/Player"), Prefab("Prefabs/Characters/Player_Slim"),
         Prefab("Prefabs/Characters/Player_Medium"), Prefab("Prefabs/Characters/Player_Large")]
        public static GameObject PlayerCharacter()
        {
            // The player character gets every component and child of Character first, then the
            // body tree is added under the same root. The CustomizationLoad that CustomBody
            // returns is not needed here.
            GameObject root = Character();
            CustomBody(root);
            return root;
        }

        // The customizable body (hairs, heads, skin, jersey, pants, shoes, the racquet in the right hand)
        // under a model, and its CustomizationLoad.
        public static CustomizationLoad CustomBody(GameObject model)
        {
            // The nested calls run innermost first: geo_G goes under the model, mesh_G under
            // geo_G, then body_G under mesh_G. So body is the deepest of the three, and everything
            // below hangs off body_G.
            Transform body = Host.Build.Object("body_G", Host.Build.Object("mesh_G", Host.Build.Object("geo_G", model.transform).transform).transform).transform;
            Transform hairs = Host.Build.Object("hair_G", body).transform;
            Transform heads = Host.Build.Object("head_G", body).transform;
            // The loop runs 1 to 4 inclusive. It gives hair_1..hair_4, and head_1..head_4, each
            // holding a child named "head" that carries the renderer. That makes four objects
            // named "head", told apart only by their parents.
            for (int i = 1; i <= 4; i++)
            {
                Host.Build.Object("hair_" + i, hairs).AddComponent<MeshRenderer>();
                Host.Build.Object("head", Host.Build.Object("head_" + i, heads).transform).AddComponent<MeshRenderer>();
            }
            // In each inner array, the first entry names a group under body_G and the rest name
            // renderer objects under it. For example, {"hand_G", "L_hand_1", "R_hand_1"} yields
            // hand_G with two children, and {"clothes_G", "jersey_5"} yields clothes_G with one.
            string[][] parts = { new[] { "hand_G", "L_hand_1", "R_hand_1" }, new[] { "leg_G", "L_leg_1", "R_leg_1" }, new[] { "clothes_G", "jersey_5" }, new[] { "pants_G", "pant_1" }, new[] { "shoes_G", "shoe_1" } };
            foreach (string[] group in parts)
            {
                Transform g = Host.Build.Object(group[0], body).transform;
                // Starting at 1 skips the group name at index 0. An array with a single entry
                // would produce only the empty group object.
                for (int i = 1; i < group.Length; i++) Host.Build.Object(group[i], g).AddComponent<MeshRenderer>();
            }
            // The skeleton chain starts from the model itself, not from body, so it forms its own
            // branch beside geo_G.
            Transform bone = model.transform;
            // Each name becomes a child of the previous one, and bone is moved down each time. The
            // twelve names give skeleton_G/root/back1..back6/R_arm1..R_arm4, and bone ends at
            // R_arm4.
            foreach (string name in "skeleton_G/root/back1/back2/back3/back4/back5/back6/R_arm1/R_arm2/R_arm3/R_arm4".Split('/')) bone = Host.Build.Object(name, bone).transform;
            // Racquet_Player goes under R_arm4, the last bone of the chain, so it follows every
            // bone above it.
            Host.Build.Object("Racquet_Player", bone).AddComponent<MeshRenderer>();
            // The component is added to the model root after the whole body and skeleton tree
            // exist. It is returned so a caller can reach it directly.
            return model.AddComponent<CustomizationLoad>();
        }

        /// <summary>
        /// Every stadium path gets the same bare object named "Stadium", with no components or
        /// children added here.
        /// </summary>
        [Prefab("Prefabs/Stadiums/Stadium_America"), Prefab("Prefabs/Stadiums/Stadium_China"), Prefab("Prefabs/Stadiums/Stadium_Denmark"), Prefab("Prefabs/Stadiums/Stadium_England"), Prefab("Prefabs/Stadiums/Stadium_France"), Prefab("Prefabs/Stadiums/Stadium_German"),
         Prefab("Prefabs/Stadiums/Stadium_India"), Prefab("Prefabs/Stadiums/Stadium_Indonesia"), Prefab("Prefabs/Stadiums/Stadium_Japan"), Prefab("Prefabs/Stadiums/Stadium_Korea"), Prefab("Prefabs/Stadiums/Stadium_Malaysia"), Prefab("Prefabs/Stadiums/Stadium_Russia"), Prefab("Prefabs/Stadiums/Stadium_Singapore"), Prefab("Prefabs/Stadiums/Stadium_Spain"), Prefab("Prefabs/Stadiums/Stadium_Thailand"), Prefab("Prefabs/Stadiums/Stadium_Vietnam")]
        public static GameObject Stadium()
        {
            return Host.Build.Object("Stadium");
        }

        [Prefab("Prefabs/Gameplay/ServeIndicator")]
        public static GameObject ServeIndicator()
        {
            // The indicator is a single object with only a MeshRenderer and no children.
            GameObject root = Host.Build.Object("ServeIndicator");
            root.AddComponent<MeshRenderer>();
            return root;
        }

        // The name tag that floats over a character.
        [Prefab("Prefabs/Gameplay/CharacterName")]
        public static GameObject CharacterName()
        {
            // The name tag is a canvas with one Text child named "Name".
            GameObject root = Host.Build.Canvas("CharacterName");
            Host.Build.Text("Name", root.transform);
            return root;
        }

        [Prefab("Prefabs/Effects/Particles/Projectile/fireBallBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/lightningBallBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/arcaneMissileBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/iceBallBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/holyMissileBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/greenFireBallBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/RainbowBallBase"),
         Prefab("Prefabs/Effects/Particles/Projectile/ChaosMissile"),
         Prefab("Prefabs/Effects/Particles/Projectile/DarknessWorm"),
         Prefab("Prefabs/Effects/CFX3/Fire/CFX3_Fireball_A"),
         Prefab("Prefabs/Effects/CFX3/Ice/CFX3_Iceball_A"),
         Prefab("Prefabs/Effects/CFX3/Light/CFX3_Lightball_A"),
         Prefab("Prefabs/Effects/CFX3/Light/CFX3_Lightball_B"),
         Prefab("Prefabs/Effects/Particles/Ritual/sacredGround"),
         Prefab("Prefabs/Effects/Particles/visionBuff"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_B_Runic (Orange)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_B_Runic (Blue)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_D_Runic (Purple)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_C (Blue)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_B_Runic"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Green)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_C (Green)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Pink)"),
         Prefab("Prefabs/Effects/CFX3/Magic Dark/CFX3_DarkMagicAura_A"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_D_Runic (Yellow)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/Color Variants/CFX3_MagicAura_A (Blue)"),
         Prefab("Prefabs/Effects/CFX3/Magic Misc/CFX3_MagicAura_C"),
         Prefab("Prefabs/Effects/Particles/Lightning Spark"),
         Prefab("Prefabs/Effects/Particles/fireExplosionBase"),
         Prefab("Prefabs/Effects/Particles/lightningExplosionBase"),
         Prefab("Prefabs/Effects/Particles/arcaneExplosionBase"),
         Prefab("Prefabs/Effects/Particles/iceExplosionBase"),
         Prefab("Prefabs/Effects/Particles/holyExplosionBase"),
         Prefab("Prefabs/Effects/Particles/greenFireExplosionBase"),
         Prefab("Prefabs/Effects/Particles/RainbowExplosionBase"),
         Prefab("Prefabs/Effects/Particles/ChaosExplosion"),
         Prefab("Prefabs/Effects/Particles/blackHoleBase"),
         Prefab("Prefabs/Effects/CFX3/Fire/CFX3_Hit_Fire_A_Air"),
         Prefab("Prefabs/Effects/CFX3/Ice/CFX3_Hit_Ice_A_Air"),
         Prefab("Prefabs/Effects/CFX3/Light/CFX3_Hit_Light_A_Air"),
         Prefab("Prefabs/Effects/CFX3/Light/CFX3_Hit_Light_B_Air"),
         Prefab("Prefabs/Effects/CFX3/Misc/Color Variants/CFX3_Hit_Misc_A (Orange)"),
         Prefab("Prefabs/Effects/PlayerIndicator"),
         Prefab("Prefabs/Effects/TapEffect")]
        public static GameObject Effect()
        {
            // Every effect path listed above gets this one object, named "Effect", with a single
            // ParticleEmitter and no children.
            GameObject root = Host.Build.Object("Effect");
            root.AddComponent<ParticleEmitter>();
            return root;
        }

        // The smash thruster behind the ball.
        [Prefab("Prefabs/Effects/thruster")]
        public static GameObject Thruster()
        {
            // The thruster is built the same way as Effect, differing only in the object's name.
            GameObject root = Host.Build.Object("thruster");
            root.AddComponent<ParticleEmitter>();
            return root;
        }

        [Prefab("Prefabs/Cinematics/CinematicsController")]
        public static GameObject Cinematics()
        {
            // The manager's GameObject is returned, because this method must hand back a
            // GameObject while CinematicsObject returns the component.
            return CinematicsObject("CinematicsController").gameObject;
        }

        // Five camera scenes (each with its fade) and the four stadium sets they are shot in.
        public static CinematicManager CinematicsObject(string name)
        {
            // The root takes the caller's name, so the same build can serve under other names.
            GameObject root = Host.Build.Object(name);
            CinematicManager cinematics = root.AddComponent<CinematicManager>();
            // Array index i holds the object named "Scene" + (i + 1), so index 0 is Scene1 and
            // index 4 is Scene5.
            GameObject[] scenes = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                scenes[i] = Host.Build.Object("Scene" + (i + 1), root.transform);
                scenes[i].AddComponent<Camera>();
                scenes[i].AddComponent<Fading>();
                // Every scene starts inactive, so none of the five cameras renders until something
                // activates its scene.
                scenes[i].SetActive(false);
            }
            // The manager exposes five separate fields rather than an array, so each scene is
            // assigned one by one in order.
            cinematics.scene1 = scenes[0];
            cinematics.scene2 = scenes[1];
            cinematics.scene3 = scenes[2];
            cinematics.scene4 = scenes[3];
            cinematics.scene5 = scenes[4];
            return cinematics;
        }
    }
}
