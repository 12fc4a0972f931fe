/*
 * Resizes, hides, protects and retunes the player through Harmony patches on Player.Start and
 * Player.Update, all driven by BepInEx config entries. Load applies the nested patch classes and
 * binds the static entries that the patches read on each call. When a hide option applies, the
 * Start prefixes shrink the player to zero scale. The Update postfix then skips its own rescaling
 * under the same condition, so the zero scale stays. Other Update prefixes copy movement and boost
 * values onto the player and clear its damage flag in the editor.
 */
using BepInEx;
using BepInEx.Configuration;
using BepInEx.IL2CPP;
using HarmonyLib;
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector2 = UnityEngine.Vector2;

namespace PAPlayerEditor20._8._1
{
    [BepInPlugin(modGUID, modName, modVersion)]
    [BepInProcess("Project Arrhythmia.exe")]
    public class PAModTemplateNewUpdate : BasePlugin
    {
        private const string modGUID = "PrideNex.playereditor20.8.1";
        private const string modName = "PA Player Editor by PrideNex";
        private const string modVersion = "1.0";
        /// <summary>
        /// One Harmony instance keyed by the plugin GUID; Load uses it to apply the patch classes
        /// in this assembly.
        /// </summary>
        private readonly Harmony harmony = new Harmony(modGUID);
        /// <summary>
        /// These static entries are shared with the nested patch classes, which read Value on every
        /// Start or Update call; they are assigned only in Load.
        /// </summary>
        public static ConfigEntry<float> SZF { get; private set; }
        public static ConfigEntry<bool> TSZF { get; private set; }
        public static ConfigEntry<bool> BZM { get; private set; }
        public static ConfigEntry<bool> IEN { get; private set; }
        public static ConfigEntry<bool> HEN { get; private set; }
        public static ConfigEntry<float> IDLSPD { get; private set; }
        public static ConfigEntry<float> BSTSPD { get; private set; }
        public static ConfigEntry<float> BSTCLD { get; private set; }
        public static ConfigEntry<float> MINBST { get; private set; }
        public static ConfigEntry<float> MAXBST { get; private set; }
        [HarmonyPatch(typeof(Player), "Update")]
        private class Sizeifier
        {
            [HarmonyPostfix]
            private static void Sizeify(Player __instance)
            {
                // When an editor exists, the skip depends only on HEN. Otherwise, since && binds
                // tighter than ?:, it needs BZM plus arcade mode with difficulty setting 0.
                // Skipping keeps the zero scale set by the Start prefixes instead of overwriting
                // it.
                if (EditorManager.inst != null ? PAModTemplateNewUpdate.HEN.Value : PAModTemplateNewUpdate.BZM.Value && DataManager.inst.GetSettingEnum("ArcadeDifficulty", 1) == 0 && DataManager.inst.GetSettingBool("IsArcade"))
                {
                    return;
                }
                // Uniform scale applied to both objects every frame; for example, a size of 2
                // gives (2, 2, 2). The config range keeps it within 0 to 7.8.
                Vector3 localScale = new Vector3(PAModTemplateNewUpdate.SZF.Value, PAModTemplateNewUpdate.SZF.Value, PAModTemplateNewUpdate.SZF.Value);
                __instance.render.gameObject.transform.localScale = localScale;
                __instance.rb.gameObject.transform.localScale = localScale;
            }
        }
        [HarmonyPatch(typeof(Player), "Start")]
        private class BetterZenMode
        {
            [HarmonyPrefix]
            private static void BetterZenify(Player __instance)
            {
                // Same non-editor arcade test as the Sizeifier skip, so a player zeroed here is
                // left alone by that postfix afterwards.
                if (EditorManager.inst == null && DataManager.inst.GetSettingEnum("ArcadeDifficulty", 1) == 0 && DataManager.inst.GetSettingBool("IsArcade"))
                {
                    if (PAModTemplateNewUpdate.BZM.Value)
                    {
                        Vector3 localScale = new Vector3(0f, 0f, 0f);
                        __instance.render.gameObject.transform.localScale = localScale;
                        __instance.rb.gameObject.transform.localScale = localScale;
                    }
                }
            }
        }
        [HarmonyPatch(typeof(Player), "Start")]
        private class HideEditorNano
        {
            [HarmonyPrefix]
            private static void Hideify(Player __instance)
            {
                // Runs only when an editor instance exists, matching the HEN branch of the
                // Sizeifier skip.
                if (EditorManager.inst != null)
                {
                    if (PAModTemplateNewUpdate.HEN.Value)
                    {
                        Vector3 localScale = new Vector3(0f, 0f, 0f);
                        __instance.render.gameObject.transform.localScale = localScale;
                        __instance.rb.gameObject.transform.localScale = localScale;
                    }
                }
            }
        }
        [HarmonyPatch(typeof(Player), "Update")]
        private class InvincibleEditorNano
        {
            [HarmonyPrefix]
            private static void Invinciblify(Player __instance)
            {
                // Hiding implies invincibility: the IEN entry itself is overwritten to true, not
                // just read, so it stays true after HEN is turned off.
                if (PAModTemplateNewUpdate.HEN.Value)
                {
                    PAModTemplateNewUpdate.IEN.Value = true;
                }
                if (EditorManager.inst != null)
                {
                    if (PAModTemplateNewUpdate.IEN.Value)
                    {
                        // This patch only ever sets the flag to false; nothing here restores it
                        // when IEN is false.
                        __instance.canTakeDamage = false;
                    }
                }
            }
        }
        [HarmonyPatch(typeof(Player), "Update")]
        private class Movementifier
        {
            [HarmonyPrefix]
            private static void Movementify(Player __instance)
            {
                // Applied before every Update, so these five values replace anything else that
                // changed the fields since the last frame.
                __instance.idleSpeed = PAModTemplateNewUpdate.IDLSPD.Value;
                __instance.boostSpeed = PAModTemplateNewUpdate.BSTSPD.Value;
                __instance.boostCooldown = PAModTemplateNewUpdate.BSTCLD.Value;
                __instance.minBoostTime = PAModTemplateNewUpdate.MINBST.Value;
                __instance.maxBoostTime = PAModTemplateNewUpdate.MAXBST.Value;
            }
        }
        public override void Load()
        {
            // Picks up the nested HarmonyPatch classes above: two prefixes on Start, and two
            // prefixes and one postfix on Update.
            harmony.PatchAll();
            // Defaults leave both hide options and invincibility off, so until they are turned on
            // the patches only resize and retune the player.
            PAModTemplateNewUpdate.BZM = Config.Bind<bool>("Appearance", "Hide Zen Mode Nano", false, "Hides player during Zen Mode, requires RESTARTING LEVEL to update");
            PAModTemplateNewUpdate.IEN = Config.Bind<bool>("Appearance", "Enable Invincible Editor Nano", false, "Makes player invincible during Editor Playtesting, requires BOOSTING to update");
            PAModTemplateNewUpdate.HEN = Config.Bind<bool>("Appearance", "Hide Editor Nano", false, "Hides player during Editor Playtesting, automatically enabling the above option too, requires RESTARTING EDITOR to update");
            // AcceptableValueRange clamps values into its bounds when they are set, so the patches
            // never see a size outside 0 to 7.8.
            PAModTemplateNewUpdate.SZF = Config.Bind<float>("Appearance", "Nanos Size", 1f, new ConfigDescription("Change this to your desired size of nano", new AcceptableValueRange<float>(0f, 7.8f)));
            PAModTemplateNewUpdate.IDLSPD = Config.Bind<float>("Speed", "Nanos Speed", 20f, new ConfigDescription("Change this to your desired speed of nano", new AcceptableValueRange<float>(0f, 100f)));
            PAModTemplateNewUpdate.BSTSPD = Config.Bind<float>("Speed", "Nanos Boost Speed", 85f, new ConfigDescription("Change this to your desired boost speed of nano", new AcceptableValueRange<float>(0f, 300f)));
            PAModTemplateNewUpdate.BSTCLD = Config.Bind<float>("Time", "Nanos Boost Cooldown", 0.1f, new ConfigDescription("Change this to your desired boost cooldown of nano", new AcceptableValueRange<float>(0f, 10f)));
            PAModTemplateNewUpdate.MINBST = Config.Bind<float>("Time", "Nanos Minimum Boost Time", 0.07f, new ConfigDescription("Change this to your desired time of how short nano can boost", new AcceptableValueRange<float>(0f, 10f)));
            PAModTemplateNewUpdate.MAXBST = Config.Bind<float>("Time", "Nanos Maximum Boost Time", 0.18f, new ConfigDescription("Change this to your desired time of how long nano can boost", new AcceptableValueRange<float>(0f, 10f)));
        }
    }
}
