// Stand-in for I2 Localization: ScriptLocalization has one property per term the scripts read,
// each returning LocalizationManager.GetTranslation(term). There is no language source here, so a
// term reads as its own name.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        /// <summary>
        /// No language sources or current language are consulted, so every language gives the same
        /// text. In I2, the term is looked up in the loaded sources for the current language.
        /// </summary>
        public static string GetTranslation(string term) => term;
    }

    public static class ScriptLocalization
    {
        public static string achievement_mission_1 => LocalizationManager.GetTranslation("achievement_mission_1");
        public static string achievement_mission_2 => LocalizationManager.GetTranslation("achievement_mission_2");
        public static string achievement_mission_3 => LocalizationManager.GetTranslation("achievement_mission_3");
        public static string achievement_mission_4 => LocalizationManager.GetTranslation("achievement_mission_4");
        public static string achievement_mission_5 => LocalizationManager.GetTranslation("achievement_mission_5");
        public static string achievement_mission_6 => LocalizationManager.GetTranslation("achievement_mission_6");
        public static string btn_play => LocalizationManager.GetTranslation("btn_play");
        public static string btn_try => LocalizationManager.GetTranslation("btn_try");
        public static string community_btn_done => LocalizationManager.GetTranslation("community_btn_done");
        public static string community_btn_invite => LocalizationManager.GetTranslation("community_btn_invite");
        public static string community_btn_join => LocalizationManager.GetTranslation("community_btn_join");
        public static string comunity_btn_claim => LocalizationManager.GetTranslation("comunity_btn_claim");
        public static string comunity_btn_go => LocalizationManager.GetTranslation("comunity_btn_go");
        public static string comunity_btn_like => LocalizationManager.GetTranslation("comunity_btn_like");
        public static string comunity_btn_login => LocalizationManager.GetTranslation("comunity_btn_login");
        public static string comunity_btn_share => LocalizationManager.GetTranslation("comunity_btn_share");
        public static string condition_unlock_infinity => LocalizationManager.GetTranslation("condition_unlock_infinity");
        public static string condition_unlock_intercept => LocalizationManager.GetTranslation("condition_unlock_intercept");
        public static string des_10friend_community => LocalizationManager.GetTranslation("des_10friend_community");
        public static string des_followinstagram_community => LocalizationManager.GetTranslation("des_followinstagram_community");
        public static string des_followtwich_community => LocalizationManager.GetTranslation("des_followtwich_community");
        public static string des_friend_1_community => LocalizationManager.GetTranslation("des_friend_1_community");
        public static string des_friend_2_community => LocalizationManager.GetTranslation("des_friend_2_community");
        public static string des_friend_3_community => LocalizationManager.GetTranslation("des_friend_3_community");
        public static string des_join_group_community => LocalizationManager.GetTranslation("des_join_group_community");
        public static string des_likeus_community => LocalizationManager.GetTranslation("des_likeus_community");
        public static string des_sharefb_community => LocalizationManager.GetTranslation("des_sharefb_community");
        public static string des_total_friend_community => LocalizationManager.GetTranslation("des_total_friend_community");
        public static string endendles_name_mission => LocalizationManager.GetTranslation("endendles_name_mission");
        public static string endgame_score => LocalizationManager.GetTranslation("endgame_score");
        public static string enoughmedal_open_crazy => LocalizationManager.GetTranslation("enoughmedal_open_crazy");
        public static string enoughmedal_open_hard => LocalizationManager.GetTranslation("enoughmedal_open_hard");
        public static string facebook_total_friend_logout => LocalizationManager.GetTranslation("facebook_total_friend_logout");
        public static string fightboss_numberplay => LocalizationManager.GetTranslation("fightboss_numberplay");
        public static string ingame_introdemo_1 => LocalizationManager.GetTranslation("ingame_introdemo_1");
        public static string ingame_introdeomo_2 => LocalizationManager.GetTranslation("ingame_introdeomo_2");
        public static string ingame_textChuyenCanh => LocalizationManager.GetTranslation("ingame_textChuyenCanh");
        public static string name_CRAZY => LocalizationManager.GetTranslation("name_CRAZY");
        public static string name_HARD => LocalizationManager.GetTranslation("name_HARD");
        public static string name_NORMAL => LocalizationManager.GetTranslation("name_NORMAL");
        public static string name_enemies => LocalizationManager.GetTranslation("name_enemies");
        public static string name_kill => LocalizationManager.GetTranslation("name_kill");
        public static string name_level => LocalizationManager.GetTranslation("name_level");
        public static string notenoughmedal_please_collect => LocalizationManager.GetTranslation("notenoughmedal_please_collect");
        public static string notenoughmedal_unlockcrazy => LocalizationManager.GetTranslation("notenoughmedal_unlockcrazy");
        public static string notenounghmedal_unlockhard => LocalizationManager.GetTranslation("notenounghmedal_unlockhard");
        public static string upgrade_desPowerUp_HP => LocalizationManager.GetTranslation("upgrade_desPowerUp_HP");
        public static string upgrade_desPowerUp_Magnetic => LocalizationManager.GetTranslation("upgrade_desPowerUp_Magnetic");
        public static string upgrade_desPowerUp_PowerUp => LocalizationManager.GetTranslation("upgrade_desPowerUp_PowerUp");
        public static string upgrade_desPowerUp_x2Stars => LocalizationManager.GetTranslation("upgrade_desPowerUp_x2Stars");
        public static string upgrade_namePowerUp_HP => LocalizationManager.GetTranslation("upgrade_namePowerUp_HP");
        public static string upgrade_namePowerUp_Magnetic => LocalizationManager.GetTranslation("upgrade_namePowerUp_Magnetic");
        public static string upgrade_namePowerUp_Powerup => LocalizationManager.GetTranslation("upgrade_namePowerUp_Powerup");
        public static string upgrade_namePowerUp_x2Stars => LocalizationManager.GetTranslation("upgrade_namePowerUp_x2Stars");
        public static string upgrade_title_DMG => LocalizationManager.GetTranslation("upgrade_title_DMG");
        public static string upgrade_title_DRONE => LocalizationManager.GetTranslation("upgrade_title_DRONE");
        public static string upgrade_title_FUEL => LocalizationManager.GetTranslation("upgrade_title_FUEL");
        public static string upgrade_title_ITEM => LocalizationManager.GetTranslation("upgrade_title_ITEM");
        public static string upgrade_title_SKILL => LocalizationManager.GetTranslation("upgrade_title_SKILL");
        public static string upgrade_title_medal => LocalizationManager.GetTranslation("upgrade_title_medal");
    }
}
