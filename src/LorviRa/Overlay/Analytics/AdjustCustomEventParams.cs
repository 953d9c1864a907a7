using System.Collections.Generic;
using UnityEngine;
using System.Collections.Generic;

namespace LorviRa.Overlay.Analytics
{
    // AdjustCustomEventParams for passing data to adjust token
    public class AdjustCustomEventParams : GameEvent
    {

        #region PRIVATE_CONSTS
        #region PAGE_TYPE
        /// <summary>
        /// The prefixes group constants by slot: pt page type, pn page name, gn and gt general, ft
        /// and fn flag, at and an activity, it and in item. Their text is sent as the parameter
        /// value. If the text also matches a parameter key, RefactorEvent replaces it with that
        /// key's value.
        /// </summary>
        private const string pt_surface = "surface";
        private const string pt_tutorial = "tutorial";
        private const string pt_based_source = "based_source";
        private const string pt_match = "match";
        private const string pt_result = "result";
        private const string pt_based_pageType = "based_pageType";
        private const string pt_shop = "shop";
        private const string pt_based_game_page = "based_game_page";
        private const string pt_pvp = "pvp";
        #endregion

        #region PAGE_NAME
        private const string pn_splash = "splash";
        private const string pn_loading = "loading";
        private const string pn_close = "close";
        private const string pn_start_menu = "start_menu";
        private const string pn_tutorial = "tutorial";
        private const string pn_map = "map";
        private const string pn_stage_popup = "stage_popup";
        private const string pn_book = "book";
        /// <summary>
        /// This value is sent as literal text. It is not a key lookup unless a parameter with this
        /// exact name has been added.
        /// </summary>
        private const string pn_based_recepie_name = "parameter.recepie_name";
        private const string pn_levelup_popup = "levelup_popup";
        private const string pn_ad_popup = "ad_popup";
        private const string pn_kitchen = "kitchen";
        private const string pn_based_stage_number = "parameter.stage_number";
        private const string pn_based_game_page = "based_game_page";
        private const string pn_shop_item = "shop_item";
        private const string pn_shop_resource = "shop_resource";
        private const string pn_powerup = "powerup";
        private const string pn_low_energy_popup = "low_energy_popup";
        private const string pn_setting = "setting";
        private const string pn_rate_us_popup = "rate_us_popup";
        private const string pn_notification = "notification";
        private const string pn_pre_match = "pre_match";
        private const string pn_result = "result";
        #endregion

        #region GENERAL_NAME
        private const string gn_game_start = "game_start";
        private const string gn_tutorial_finish = "tutorial_finish";
        private const string gn_match_start = "match_start";
        private const string gn_level_up = "level_up";
        private const string gn_lose = "lose";
        private const string gn_win = "win";
        private const string gn_purchase = "purchase";
        #endregion

        #region GENERAL_TYPE
        private const string gt_app = "app";
        private const string gt_tutorial = "tutorial";
        private const string gt_match = "match";
        private const string gt_level = "level";
        private const string gt_result = "result";

        private const string gt_monitize = "monetize";
        #endregion

        #region FLAG_TYPE
        private const string ft_monetize = "monetize";
        private const string ft_progress = "progress";
        private const string ft_tutorial = "tutorial";
        private const string ft_pvp = "pvp";
        #endregion

        #region FLAG_NAME

        private const string fn_flag_first_purchaes = "flag_first_purchaes";
        private const string fn_flag_first_open = "flag_first_open";
        private const string fn_tutorial_stage_7 = "tutorial_stage_7";

        private const string fn_first_ad_finished = "first_ad_finished";
        private const string fn_vip_passed = "vip_passed";
        private const string fn_finished_game = "finished_game";
        private const string fn_tutorial_stage_1 = "tutorial_stage_1";
        private const string fn_tutorial_stage_2 = "tutorial_stage_2";
        private const string fn_tutorial_stage_3 = "tutorial_stage_3";
        private const string fn_tutorial_stage_4 = "tutorial_stage_4";
        private const string fn_tutorial_stage_5 = "tutorial_stage_5";
        private const string fn_tutorial_stage_6 = "tutorial_stage_6";
        private const string fn_tutorial_pot_upgrade = "tutorial_pot_upgrade";
        private const string fn_tutorial_cooking_firstmegarecipe = "tutorial_cooking_firstmegarecipe";

        #region PVP
        private const string fn_first_pvp_match = "first_pvp_match";
        private const string fn_first_pvp_win = "first_pvp_win";
        private const string fn_pvp_unlocked = "pvp_unlocked";
        private const string fn_pvp_match5 = "pvp_match5";
        private const string fn_pvp_match10 = "pvp_match10";
        private const string fn_pvp_match15 = "pvp_match15";
        private const string fn_pvp_match20 = "pvp_match20";
        #endregion

        #endregion

        #region ACTIVITY_TYPE
        private const string at_surface = "surface";
        private const string at_tutorial = "tutorial";
        private const string at_progress = "progress";
        private const string at_ad = "ad";
        private const string at_gameplay = "gameplay";
        private const string at_win_popup = "win_popup";
        private const string at_lose = "lose";
        private const string at_lose_close = "lose_close";
        private const string at_lose_retry = "lose_retry";
        private const string at_lose_replay = "lose_replay";
        private const string at_kitchen_replay = "kitchen_replay";
        private const string at_kitchen_back = "kitchen_back";
        private const string at_lose_upgrade = "lose_upgrade";
        private const string at_confirm = "confirm";
        private const string at_sink_source = "sink_source";
        private const string at_shop = "shop";
        private const string at_monitize = "monetize";
        private const string at_open = "open";
        private const string at_tap = "tap";
        private const string at_success = "success";
        private const string at_fail = "fail";
        private const string at_setting = "setting";
        private const string at_engagement = "engagement";
        private const string at_social = "social";
        private const string at_unsubscription = "unsubscription";
        private const string at_subscription = "subscription";
        private const string at_prematch = "prematch";
        #endregion

        #region ACTIVITY_NAME
        private const string an_app_open = "app_open";
        private const string an_app_load = "app_load";
        private const string an_close = "close";
        private const string an_start = "start";
        private const string an_step = "step";
        private const string an_null_tap = "null_tap";
        private const string an_finish = "finish";
        private const string an_open = "open";
        private const string an_tap = "tap";
        private const string an_level_up = "level_up";
        private const string an_success = "success";
        private const string an_fail = "fail";
        private const string an_kitchen_load = "kitchen_load";
        private const string an_kitchen_tap = "kitchen_tap";
        private const string an_drag_failed = "drag_failed";
        private const string an_converter = "converter";
        private const string an_food_spoil = "food_spoil";
        private const string an_convert = "convert";
        private const string an_serve = "serve";
        private const string an_done_order = "done_order";
        private const string an_done_stage = "done_stage";
        private const string an_recipe = "recipe";
        private const string an_trash = "trash";
        private const string an_back = "back";
        private const string an_end_time = "end_time";
        private const string an_retry = "retry";
        private const string an_shop_powerup = "shop_powerup";
        private const string an_powerup = "powerup";
        private const string an_lose = "lose";
        private const string an_customer_left = "customer_left";
        private const string an_customer_arrive = "customer_arrive";
        private const string an_match_win = "match_win";
        private const string an_match_lose = "match_lose";
        private const string an_match_retry = "match_retry";
        private const string an_match_replay = "match_replay";
        private const string an_match_upgrade = "match_upgrade";
        private const string an_match_close = "match_close";
        private const string an_lose_upgrade = "lose_upgrade";
        private const string an_confirm = "confirm";
        private const string an_daily_reward = "daily_reward";
        private const string an_rate = "rate";
        private const string an_notification = "notification";
        private const string an_unsubscription = "unsubscription";
        private const string an_unsubscription_failed = "unsubscription_failed";
        private const string an_subscription = "subscription";
        private const string an_subscription_failed = "subscription_failed";

        #region PVP
        private const string an_pvp_enter = "pvp_enter";
        private const string an_pvp_avatar_select = "pvp_avatar_select";
        private const string an_pvp_name_enter = "pvp_name_enter";

        private const string an_pvp_league_load = "pvp_league_load";
        private const string an_pvp_league_guide = "pvp_league_guide";
        private const string an_pvp_league_info = "pvp_league_info";

        private const string an_pvp_prematch_enter = "pvp_prematch_enter";
        private const string an_pvp_prematch_add_powerup = "pvp_prematch_add_powerup";
        private const string an_pvp_prematch_add_premiuming = "pvp_prematch_add_premiuming";
        private const string an_pvp_ready = "pvp_ready";

        private const string an_pvp_matchmaking_success = "pvp_matchmaking_success";
        private const string an_pvp_matchmaking_fail = "pvp_matchmaking_fail";
        #endregion

        #endregion

        #region ITEM_TYPE
        private const string it_icon = "icon";
        private const string it_powerup = "powerup";
        private const string it_recipe = "recipe";
        private const string it_ingrediant = "ingrediant";
        private const string it_null = "null";
        private const string it_kitchen_object = "kitchen_object";
        private const string it_conveter = "conveter";
        private const string it_food_spoil = "food_spoil";
        private const string it_serve = "serve";
        private const string it_trash = "trash";
        private const string it_premium_Ingredient = "premium_Ingredient";
        private const string it_error = "error";
        #endregion

        #region ITEM_NAME
        private const string in_stage = "stage";
        private const string in_xp = "xp";
        private const string in_shop = "shop";
        private const string in_book = "book";
        private const string in_energy = "energy";
        private const string in_gem = "gem";
        private const string in_gold = "gold";
        private const string in_reward = "reward";
        private const string in_time = "time";
        private const string in_mission = "mission";
        private const string in_stars = "stars";
        private const string in_close = "close";
        private const string in_start = "start";
        private const string in_null = "null";
        private const string in_next_bottun = "next_bottun";
        private const string in_pre_button = "pre_button";
        private const string in_back_button = "back_button";
        private const string in_close_button = "close_button";

        #endregion

        #endregion
        #region variables
        // token of event for adjust
        private string eventToken;

        // name of event
        public AnalyticsEventType eventName;

        // collection of paramters
        private Dictionary<string, object> params_;

        #endregion

        #region OBJECT_TYPE
        /// <summary>
        /// These fields are parameter keys, not values. When one sits in a slot of FindAdjustToken,
        /// the value stored under that key is sent in its place.
        /// </summary>
        private string ot_detail = AnalyticsManager.Param.details;
        private string ot_source = AnalyticsManager.Param.source;
        private string ot_type = AnalyticsManager.Param.type;
        private string ot_timeInPage = AnalyticsManager.Param.timeInPage;
        /// <summary>
        /// The key name "match_id" is used directly in slot lists. The runtime value must be added
        /// under exactly this key, or the key text itself is sent instead.
        /// </summary>
        private string ot_matchId = "match_id";
        /// <summary>
        /// StagePop and Result events use this key in place of a stage number. For example, with
        /// params_["cur_stage"] = "12", ResultWinPopup sends page_name "12".
        /// </summary>
        private string ot_curStageNumber = "cur_stage";
        private string ot_curStarNumber = "cur_star";
        private string ot_item = AnalyticsManager.Param.item;
        #endregion

        /// <summary>
        /// Starts with an empty parameter set and the NONE event type. NONE has no case in
        /// FindAdjustToken, so it would reach the out-of-range branch.
        /// </summary>
        public AdjustCustomEventParams()
        {
            params_ = new Dictionary<string, object>();
            eventName = AnalyticsEventType.NONE;
        }

        /// <summary>
        /// Keeps the caller's dictionary rather than a copy, so every AddParam and RefactorEvent
        /// call also changes that dictionary. Its values must be strings for RefactorEvent and
        /// GetValueByKey to cast them.
        /// </summary>
        public AdjustCustomEventParams(AnalyticsEventType eventName, Dictionary<string, object> paramsData)
        {
            this.params_ = paramsData;
            this.eventName = eventName;
        }

        // function to add paramters to the event for logging
        public void AddParam(string key, object value)
        {
            string addParameter = string.Empty;

            if (value is int)
            {
                addParameter = ((int)value).ToString();

            }
            else if (value is double)
            {
                addParameter = ((double)value).ToString();
            }
            else if(value is long)
            {
                addParameter = ((long)value).ToString();
            }
            else
            {
                addParameter = value != null ? value.ToString() : null;
            }

            if (addParameter != null)
            {
                // Dictionary.Add throws ArgumentException if the key is already present. This
                // differs from the private overload, which overwrites.
                params_.Add(key, addParameter);
            }
        }

        public Dictionary<string, object> Params()
        {
            return params_;
        }

        /// <summary>
        /// Returns the enum name. After RefactorEvent this may be the multiplayer variant rather
        /// than the name the event was created with.
        /// </summary>
        public string GetAdjustEventName()
        {
            return eventName.ToString();
        }

        /// <summary>
        /// Returns the stored value for key, or an empty string if the key is absent. A non-string
        /// value throws InvalidCastException.
        /// </summary>
        private string GetValueByKey(string key)
        {
            if (params_.ContainsKey(key))
            {
                return (string)params_[key];
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the slot list for one event type. Every non-default list must have exactly 13
        /// entries in this order: token, page_type, page_name, general_type, general_name,
        /// activity_type, activity_name, flag_type, flag_name, item_type, item_name, page_number,
        /// page_source. RefactorEvent reads the entries by position, so a missing or extra entry
        /// shifts every later parameter. A null entry means the parameter is not sent. An entry
        /// equal to a parameter key is replaced by that key's runtime value.
        /// </summary>
        private List<string> FindAdjustToken(AnalyticsEventType evType)
        {

            #region IMPLEMENTATION
            switch (evType)
            {
                case AnalyticsEventType.AppOpen:
                    {
                        // splash,surface | NONE | NONE | NONE | NONE | surface | app_open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "5yrtfn", pt_surface, pn_splash, null, null, pt_surface, an_app_open, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.AppLoad:
                    {
                        // loading,surface | NONE | NONE | NONE | NONE | surface | app_load | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "97rs8y", pt_surface, pn_loading, null, null, pt_surface, an_app_load, null, null, null, null, null, null };
                        return temp;


                    }
                case AnalyticsEventType.AppClose:
                    {
                        // close,surface | NONE | NONE | NONE | NONE | surface | close | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "abcwql", pt_surface, pn_close, null, null, pt_surface, an_close, null, null, null, null, null, null };
                        return temp;


                    }
                case AnalyticsEventType.GameStart:
                    {
                        // start_menu,surface | app | game_start | NONE | NONE | surface | start | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "2uwvuy", pt_surface, pn_start_menu, gt_app, gn_game_start, pt_surface, an_start, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStep:
                    {
                        // tutorial,tutorial | tutorial | NONE | NONE | NONE | tutorial | step | NONE | NONE | NONE | NONE | type,NONE | NONE 
                        List<string> temp = new List<string>() { "95fy7d", pt_tutorial, pn_tutorial, null, null, pt_tutorial, an_step, null, null, null, null, ot_type, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStart:
                    {
                        // tutorial,tutorial | tutorial | NONE | NONE | NONE | tutorial | start | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "yr0u1k", pt_tutorial, pn_tutorial, null, null, pt_tutorial, an_start, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialFinish:
                    {
                        // tutorial,tutorial | tutorial | tutorial_finish | NONE | NONE | tutorial | finish | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "jomfho", pt_tutorial, pn_tutorial, gt_tutorial, gn_tutorial_finish, pt_tutorial, an_finish, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapStage:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | open | NONE | NONE | icon | stage | NONE | NONE 
                        List<string> temp = new List<string>() { "ctw151", pt_surface, pn_map, null, null, pt_surface, an_open, null, null, it_icon, in_stage, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapXp:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | null_tap | NONE | NONE | icon | xp | NONE | NONE 
                        List<string> temp = new List<string>() { "tnas9z", pt_surface, pn_map, null, null, pt_surface, an_null_tap, null, null, it_icon, in_xp, null, null };
                        return temp;
                    }

                case AnalyticsEventType.MapShop:
                    {
                        // map,surface| NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | shop | NONE | NONE 
                        List<string> temp = new List<string>() { "cmn1oc", pt_surface, pn_map, null, null, pt_surface, an_tap, null, null, it_icon, in_shop, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapBook:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | book | NONE | NONE 
                        List<string> temp = new List<string>() { "wmvqj7", pt_surface, pn_map, null, null, pt_surface, an_tap, null, null, it_icon, in_book, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapEnergy:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | energy | NONE | NONE 
                        List<string> temp = new List<string>() { "pof8q1", pt_surface, pn_map, null, null, pt_surface, an_tap, null, null, it_icon, in_energy, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapGem:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | gem | NONE | NONE 
                        List<string> temp = new List<string>() { "n14b83", pt_surface, pn_map, null, null, pt_surface, an_tap, null, null, it_icon, in_gem, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapGold:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | gold | NONE | NONE 
                        List<string> temp = new List<string>() { "tgap39", pt_surface, pn_map, null, null, pt_surface, an_tap, null, null, it_icon, in_gold, null, null };
                        return temp;
                    }
                case AnalyticsEventType.MapNavigate:
                    {
                        // map,surface | NONE | NONE | NONE | NONE | surface | type | NONE | NONE | icon | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ny78mb", pt_surface, pn_map, null, null, pt_surface, ot_type, null, null, it_icon, null, null, null };
                        return temp;
                    }

                // STAGE POP EVENTS
                case AnalyticsEventType.StagePopReward:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | open | NONE | NONE | icon | reward | NONE | NONE 
                        List<string> temp = new List<string>() { "fq8zbb", pt_surface, pn_stage_popup, null, null, pt_surface, an_open, null, null, it_icon, in_reward, null, null };
                        return temp;
                    }
                case AnalyticsEventType.StagePopTime:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | null_tap | NONE | NONE | icon | time | NONE | NONE 
                        List<string> temp = new List<string>() { "umowu1", pt_surface, pn_stage_popup, null, null, pt_surface, an_null_tap, null, null, it_icon, in_time, null, null };
                        return temp;
                    }
                case AnalyticsEventType.StagePopMission:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | mission | NONE | NONE 
                        List<string> temp = new List<string>() { "pl9bhm", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_icon, in_mission, null, null };
                        return temp;
                    }
                case AnalyticsEventType.StagePopStars:
                    {
                        // stage_popup,surface | match | match_start | NONE | NONE | surface | tap | NONE | NONE | icon | stars | NONE | NONE 
                        List<string> temp = new List<string>() { "q70jbc", pt_surface, pn_stage_popup, gt_match, gn_match_start, pt_surface, an_tap, null, null, it_icon, in_stars, null, null };
                        return temp;
                    }
                case AnalyticsEventType.StagePopClose:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | close | NONE | NONE 
                        List<string> temp = new List<string>() { "gy3byw", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_icon, in_close, null, null };
                        return temp;
                    }
                case AnalyticsEventType.StagePopStart:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | start | parameter.stage_number | main_menu 
                        List<string> temp = new List<string>() { "60ahu2", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_icon, in_start, ot_curStageNumber, "main_menu" };
                        return temp;
                    }
                case AnalyticsEventType.StagePopPowerup:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | powerup | NONE | parameter.stage_number | main_menu 
                        List<string> temp = new List<string>() { "yreknl", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_powerup, null, ot_curStageNumber, "main_menu" };
                        return temp;
                    }
                case AnalyticsEventType.StagePopRecepie:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | recipe | NONE | parameter.stage_number | main_menu 
                        List<string> temp = new List<string>() { "3sqlyn", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_recipe, null, ot_curStageNumber, "main_menu" };
                        return temp;
                    }
                case AnalyticsEventType.StagePopPremiumIngredient:
                    {
                        // stage_popup,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | ingrediant | NONE | parameter.stage_number | main_menu 
                        List<string> temp = new List<string>() { "sf58ls", pt_surface, pn_stage_popup, null, null, pt_surface, an_tap, null, null, it_ingrediant, null, ot_curStageNumber, "main_menu" };
                        return temp;
                    }

                // BOOK EVENTS
                case AnalyticsEventType.BookOpen:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "uukwdg", pt_surface, pn_book, null, null, pt_surface, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookCountry:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "5i77hd", pt_surface, pn_book, null, null, pt_surface, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookNextPage:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | next_bottun | NONE | NONE 
                        List<string> temp = new List<string>() { "j413c2", pt_surface, pn_book, null, null, pt_surface, an_tap, null, null, it_icon, in_next_bottun, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookPreviusePage:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | pre_button | NONE | NONE 
                        List<string> temp = new List<string>() { "54dk15", pt_surface, pn_book, null, null, pt_surface, an_tap, null, null, it_icon, in_pre_button, null, null };
                        return temp;

                    }
                case AnalyticsEventType.BookRecipe:
                    {
                        // NONE,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | recipe | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "rbu75v", pt_surface, null, null, null, pt_surface, an_tap, null, null, it_recipe, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookFoodDetail:
                    {
                        // NONE,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | recipe | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "g8bl4q", pt_surface, null, null, null, pt_surface, an_tap, null, null, it_recipe, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookShopRecipe:
                    {
                        // NONE,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | recipe | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "aac57s", pt_surface, null, null, null, pt_surface, an_tap, null, null, it_recipe, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookLock:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | null_tap | NONE | NONE | icon | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "wrw56a", pt_surface, pn_book, null, null, pt_surface, an_null_tap, null, null, it_icon, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookBack:
                    {
                        // NONE,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | back_button | NONE | NONE 
                        List<string> temp = new List<string>() { "9sskkp", pt_surface, null, null, null, pt_surface, an_tap, null, null, it_icon, in_back_button, null, null };
                        return temp;
                    }
                case AnalyticsEventType.BookClose:
                    {
                        // book,surface | NONE | NONE | NONE | NONE | surface | tap | NONE | NONE | icon | close_button | NONE | NONE 
                        List<string> temp = new List<string>() { "1j9eoq", pt_surface, pn_book, null, null, pt_surface, an_tap, null, null, it_icon, in_close_button, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LevelUp:
                    {
                        // levelup_popup,surface | level | level_up | progress | level_up | progress | level_up | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "o7raxa", pt_surface, pn_levelup_popup, gt_level, an_level_up, at_progress, an_level_up, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LevelUpConfirm:
                    {
                        // levelup_popup,surface | NONE | NONE | NONE | NONE | progress | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ellmma", pt_surface, pn_levelup_popup, null, null, at_progress, an_tap, null, null, null, null, null, null };
                        return temp;

                    }

                // AD EVENTS
                case AnalyticsEventType.AdPopup:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "4tes4j", null, pn_ad_popup, null, null, at_ad, an_open, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.AdYes:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "j9fcfg", null, pn_ad_popup, null, null, at_ad, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.AdComplete:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | success | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "7jk64r", null, pn_ad_popup, null, null, at_ad, an_success, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.AdIncomplete:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | fail | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ag4dco", null, pn_ad_popup, null, null, at_ad, an_fail, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.AdNoAd:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | fail | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "qxnkko", null, pn_ad_popup, null, null, at_ad, an_fail, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.AdNoConection:
                    {
                        // ad_popup,$pageType | NONE | NONE | NONE | NONE | ad | fail | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ddmrli", null, pn_ad_popup, null, null, at_ad, an_fail, null, null, null, null, null, null };
                        return temp;

                    }

                // GAMEPLAY EVENTS
                case AnalyticsEventType.KitchenLoad:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | kitchen_load | NONE | NONE | kitchen_object | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "sm07gw", pt_match, pn_kitchen, null, null, at_gameplay, an_kitchen_load, null, null, it_kitchen_object, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenTap:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | kitchen_tap | NONE | NONE | kitchen_object | NONE | match_id | NONE   
                        List<string> temp = new List<string>() { "uq556x", pt_match, pn_kitchen, null, null, at_gameplay, an_kitchen_tap, null, null, it_kitchen_object, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.KitchenDragFailed:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | drag_failed | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "dcrmxp", pt_match, pn_kitchen, null, null, at_gameplay, an_drag_failed, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.KitchenConverter:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | converter | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "y3pmhs", pt_match, pn_kitchen, null, null, at_gameplay, an_converter, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.KitchenFoodSpoiled:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | food_spoil | NONE | NONE | food_spoil | type | match_id | NONE 
                        List<string> temp = new List<string>() { "1j8sej", pt_match, pn_kitchen, null, null, at_gameplay, an_food_spoil, null, null, it_food_spoil, ot_type, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.KitchenConvert:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | convert | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "8mizut", pt_match, pn_kitchen, null, null, at_gameplay, an_convert, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenServe:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | serve | NONE | NONE | serve | type | match_id | NONE 
                        List<string> temp = new List<string>() { "vk6b77", pt_match, pn_kitchen, null, null, at_gameplay, an_serve, null, null, it_serve, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenDoneOrder:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | done_order | NONE | NONE | recipe | type | match_id | NONE 
                        List<string> temp = new List<string>() { "kszvt0", pt_match, pn_kitchen, null, null, at_gameplay, an_done_order, null, null, it_recipe, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenDoneStage:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | done_stage | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "qpd34i", pt_match, pn_kitchen, null, null, at_gameplay, an_done_stage, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenRecipe:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | recipe | NONE | NONE | recipe | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "2sbujm", pt_match, pn_kitchen, null, null, at_gameplay, an_recipe, null, null, it_recipe, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenTrash:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | trash | NONE | NONE | trash | type | match_id | NONE 
                        List<string> temp = new List<string>() { "m77g5c", pt_match, pn_kitchen, null, null, at_gameplay, an_trash, null, null, it_trash, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenBack:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | back | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "azj79j", pt_match, pn_kitchen, null, null, at_gameplay, an_back, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenEndTime:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | end_time | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "3hlsjk", pt_match, pn_kitchen, null, null, at_gameplay, an_end_time, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenRetry:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | retry | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "1n45vc", pt_match, pn_kitchen, null, null, at_gameplay, an_retry, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenShopPowerup:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | shop_powerup | NONE | NONE | powerup | type | match_id | NONE 
                        List<string> temp = new List<string>() { "ll2hs0", pt_match, pn_kitchen, null, null, at_gameplay, an_shop_powerup, null, null, it_powerup, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenClose:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | close | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "615ijj", pt_match, pn_kitchen, null, null, at_gameplay, an_close, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenItemPowerup:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | powerup | NONE | NONE | NONE | item | match_id | NONE 
                        List<string> temp = new List<string>() { "gglu3k", pt_match, pn_kitchen, null, null, at_gameplay, an_powerup, null, null, null, ot_item, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenLose:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | lose | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "u1blje", pt_match, pn_kitchen, null, null, at_gameplay, an_lose, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenCustomerLeft:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | customer_left | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "hizg81", pt_match, pn_kitchen, null, null, at_gameplay, an_customer_left, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.KitchenCustomerArrive:
                    {
                        // kitchen,match | NONE | NONE | NONE | NONE | gameplay | customer_arrive | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "qcladu", pt_match, pn_kitchen, null, null, at_gameplay, an_customer_arrive, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }

                // RESULT EVENTS
                case AnalyticsEventType.ResultWinPopup:
                    {
                        // result,parameter.stage_number | result | win | NONE | NONE | win_popup | match_win | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "oyl6y0", pt_result, ot_curStageNumber, gt_result, gn_win, at_win_popup, an_match_win, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.ResultLose:
                    {
                        // result,parameter.stage_number | result | lose | lose | NONE | lose | match_lose | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "1pmrkk", "result", ot_curStageNumber, gt_result, gn_lose, at_lose, an_match_lose, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.ResultLoseClose:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | lose_close | tap | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "lj4q8g", pt_result, ot_curStageNumber, null, null, at_lose_close, an_tap, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.ResultLoseRetry:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | lose_retry | match_retry | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "a6vg4m", pt_result, ot_curStageNumber, null, null, at_lose_retry, an_match_retry, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.ResultLoseReplay:
                    {
                        // result,parameter.stage_number | NONE |NONE | NONE | NONE | lose_replay | match_replay | NONE | NONE | NONE | NONE | match_id |NONE 
                        List<string> temp = new List<string>() { "webra3", pt_result, ot_curStageNumber, null, null, at_lose_replay, an_match_replay, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.ResultKitchenReplay:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | kitchen_replay | match_upgrade | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "ie10ot", pt_result, ot_curStageNumber, null, null, at_kitchen_replay, an_match_upgrade, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.ResultKitchenBack:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | kitchen_back | match_close | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "krkl77", pt_result, ot_curStageNumber, null, null, at_kitchen_back, an_match_close, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.ResultLoseUpgrade:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | lose_upgrade | lose_upgrade | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "wfsedl", pt_result, ot_curStageNumber, null, null, at_lose_upgrade, an_lose_upgrade, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.ResultConfirm:
                    {
                        // result,parameter.stage_number | NONE | NONE | NONE | NONE | confirm | confirm | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "jbkvgd", pt_result, ot_curStageNumber, null, null, at_confirm, an_confirm, null, null, null, null, ot_matchId, null };
                        return temp;
                    }

                // SHOP
                case AnalyticsEventType.ShopItemOpen:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "83esl3", pt_shop, pn_shop_item, null, null, pt_shop, an_open, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemCategory:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "wll09p", pt_shop, pn_shop_item, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemSelect:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "4agt8z", pt_shop, pn_shop_item, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemSelectBack:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "1oz0lh", pt_shop, pn_shop_item, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemPurchase:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | success | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "q6f0q0", pt_shop, pn_shop_item, null, null, pt_shop, an_success, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemFail:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | fail | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "tau4ec", pt_shop, pn_shop_item, null, null, pt_shop, an_fail, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemClose:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "kpy09x", pt_shop, pn_shop_item, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopItemNullTap:
                    {
                        // shop_item,shop | NONE | NONE | NONE | NONE | shop | null_tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ytka5v", pt_shop, pn_shop_item, null, null, pt_shop, an_null_tap, null, null, null, null, null, null };
                        return temp;
                    }

                // RESOURCE
                case AnalyticsEventType.ShopResourceOpen:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "8il8tz", pt_shop, pn_shop_resource, null, null, pt_shop, an_open, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopResourceCategory:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "7zyghx", pt_shop, pn_shop_resource, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopResourcePackage:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "59youi", pt_shop, pn_shop_resource, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopResourceBuy:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | success | NONE | NONE | type | type | NONE | NONE 
                        List<string> temp = new List<string>() { "vusake", pt_shop, pn_shop_resource, null, null, pt_shop, an_success, null, null, ot_type, ot_type, null, null };
                        return temp;
                    }
                case AnalyticsEventType.ShopResourceFailed:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | fail | NONE | NONE | type | type | NONE | NONE 
                        List<string> temp = new List<string>() { "9y5q0j", pt_shop, pn_shop_resource, null, null, pt_shop, an_fail, null, null, ot_type, ot_type, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopResourceClose:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | shop | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "cw8nwa", pt_shop, pn_shop_resource, null, null, pt_shop, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopPurchaseSucceed:
                    {
                        // shop_resource,shop | monetize |purchase | NONE | NONE | NONE | success | NONE | NONE | NONE | type | NONE | NONE 
                        List<string> temp = new List<string>() { "kmlb16", pt_shop, pn_shop_resource, gt_monitize, gn_purchase, null, an_success, null, null, null, ot_type, null, null };
                        return temp;

                    }
                case AnalyticsEventType.ShopPurchaseFailed:
                    {
                        // shop_resource,shop | NONE | NONE | NONE | NONE | NONE | fail | NONE | NONE | NONE | type | NONE | NONE 
                        List<string> temp = new List<string>() { "1us298", pt_shop, pn_shop_resource, null, null, null, an_fail, null, null, null, ot_type, null, null };
                        return temp;

                    }

                // POWERUP
                case AnalyticsEventType.PowerupPopupOpen:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | open | open | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "g4vkj7", ot_type, pn_powerup, null, null, at_open, an_open, null, null, null, ot_item, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PowerupPopupClose:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | tap | tap | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "m7bxel", ot_type, pn_powerup, null, null, at_tap, an_tap, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.PowerupBuySucceed:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | success | success | NONE | NONE | powerup | item | NONE | NONE 
                        List<string> temp = new List<string>() { "ns2zzu", ot_type, pn_powerup, null, null, at_success, an_success, null, null, it_powerup, ot_item, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PowerupBuyFailed:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | fail | fail | NONE | NONE | powerup | item | NONE | NONE 
                        List<string> temp = new List<string>() { "3j99mm", ot_type, pn_powerup, null, null, at_fail, an_fail, null, null, it_powerup, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.PremiumIngredientPopupOpen:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | open | open | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "oht8kx", ot_type, pn_powerup, null, null, at_open, an_open, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.PremiumIngredientPopupClose:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | tap | tap | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "bxxtre", ot_type, pn_powerup, null, null, at_tap, an_tap, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.PremiumIngredientBuySucceed:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | success | success | NONE | NONE | premium_Ingredient | item | NONE | NONE 
                        List<string> temp = new List<string>() { "7grq2r", ot_type, pn_powerup, null, null, at_success, an_success, null, null, it_premium_Ingredient, ot_item, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PremiumIngredientBuyFailed:
                    {
                        // $pageType,powerup | NONE | NONE | NONE | NONE | fail | fail | NONE | NONE | premium_Ingredient | item | NONE | NONE 
                        List<string> temp = new List<string>() { "9l6u9w", ot_type, pn_powerup, null, null, at_fail, an_fail, null, null, it_premium_Ingredient, ot_item, null, null };
                        return temp;

                    }

                // LOW_ENERGY
                case AnalyticsEventType.LowEnergyPopupOpen:
                    {
                        // $pageType,low_energy_popup | NONE | NONE | NONE | NONE | open | open | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "fwadur", ot_type, pn_low_energy_popup, null, null, at_open, an_open, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LowEnergyRefillSuccess:
                    {
                        // $pageType,low_energy_popup | NONE | NONE | NONE | NONE | success | success | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "qv611x", ot_type, pn_low_energy_popup, null, null, at_success, an_success, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LowEnergyRefillFailed:
                    {
                        // $pageType,low_energy_popup | NONE | NONE | NONE | NONE | fail | fail | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "v4l8fx", ot_type, pn_low_energy_popup, null, null, at_fail, an_fail, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LowEnergyPopupClose:
                    {
                        // $pageType,low_energy_popup | NONE | NONE | NONE | NONE | tap | tap | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "kq13bg", ot_type, pn_low_energy_popup, null, null, at_tap, an_tap, null, null, null, ot_item, null, null };
                        return temp;
                    }
                case AnalyticsEventType.LowEnergySelect:
                    {
                        // $pageType,low_energy_popup | NONE | NONE | NONE | NONE | tap | tap | NONE | NONE | NONE | item | NONE | NONE 
                        List<string> temp = new List<string>() { "umv314", ot_type, pn_low_energy_popup, null, null, at_tap, an_tap, null, null, null, ot_item, null, null };
                        return temp;
                    }

                // SETTING
                case AnalyticsEventType.SettingOpen:
                    {
                        // NONE,setting | NONE | NONE | NONE | NONE | setting | open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "d4lj2g", null, pn_setting, null, null, at_setting, an_open, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SettingSFX:
                    {
                        // NONE,setting | NONE | NONE | NONE | NONE | setting | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "esi9ph", null, pn_setting, null, null, at_setting, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SettingMusic:
                    {
                        // NONE,setting | NONE | NONE | NONE | NONE | setting | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "bu0lkw", null, pn_setting, null, null, at_setting, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SettingRules:
                    {
                        // NONE,setting | NONE | NONE | NONE | NONE | setting | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "8hq9yj", null, pn_setting, null, null, at_setting, an_tap, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SettingClose:
                    {
                        // NONE,setting | NONE | NONE | NONE | NONE | setting | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "jupdej", null, pn_setting, null, null, at_setting, an_tap, null, null, null, null, null, null };
                        return temp;

                    }

                // DAILY REWARD
                case AnalyticsEventType.DailyRewardClaim:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | engagement | daily_reward | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "rj42ed", null, null, null, null, at_engagement, an_daily_reward, null, null, null, null, null, null };
                        return temp;
                    }

                // RATE_US
                case AnalyticsEventType.RateUsOpen:
                    {
                        // rate_us_popup,surface | NONE | NONE | NONE | NONE | social | open | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "xtgrjd", pt_surface, pn_rate_us_popup, null, null, at_social, an_open, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.RateUsVoting:
                    {
                        // rate_us_popup,surface | NONE | NONE | NONE | NONE | social | rate | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "vllmeu", pt_surface, pn_rate_us_popup, null, null, at_social, an_rate, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.RateUsClose:
                    {
                        // rate_us_popup,surface | NONE | NONE | NONE | NONE | social | tap | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "p0r9f3", pt_surface, pn_rate_us_popup, null, null, at_social, an_tap, null, null, null, null, null, null };
                        return temp;
                    }

                // NOTIFICATION
                case AnalyticsEventType.Notification:
                    {
                        // rate_us_popup,surface | NONE | NONE | NONE | NONE | engagement | notification | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "gbfxzj", pt_surface, pn_rate_us_popup, null, null, at_engagement, an_notification, null, null, null, null, null, null };
                        return temp;

                    }

                // FLAG_EVENTS
                // PRODUCT
                case AnalyticsEventType.FlagFirstPurchaes:
                    {
                        // NONE,NONE | NONE | NONE | NONE | monetize | flag_first_purchaes | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "dnqbvx", null, null, null, null, null, null, ft_monetize, fn_flag_first_purchaes, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.FlagFirstOpen:
                    {
                        // NONE,NONE | NONE | NONE | NONE | progress | flag_first_open | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "5hi8u2", null, null, null, null, null, null, ft_progress, fn_flag_first_open, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_7:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_7 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "k1ws9c", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_7, null, null, null, null };
                        return temp;
                    }

                // AD
                case AnalyticsEventType.FlagFirstAdFinished:
                    {
                        // NONE,NONE | NONE | NONE | NONE | monetize | first_ad_finished | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "jscv34", null, null, null, null, null, null, ft_monetize, fn_first_ad_finished, null, null, null, null };
                        return temp;
                    }

                // OTHER_FLAGS
                case AnalyticsEventType.FlagVipPassed:
                    {
                        // NONE,NONE | NONE | NONE | NONE | progress | vip_passed | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "gd5doc", null, null, null, null, null, null, ft_progress, fn_vip_passed, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.FlagFinishedGame:
                    {
                        // NONE,NONE | NONE | NONE | NONE | progress | finished_game | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "5c6d53", null, null, null, null, null, null, ft_progress, fn_finished_game, null, null, null, null };
                        return temp;
                    }

                // TUT_FLAGS
                case AnalyticsEventType.TutorialStage_1:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_1 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "nx363q", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_1, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_2:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_2 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "1f6n3w", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_2, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_3:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_3 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "e91lit", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_3, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_4:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_4 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "v3uqmp", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_4, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_5:
                    {
                        // NONE,NONE| NONE | NONE | NONE | tutorial | tutorial_stage_5 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "sdp4rz", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_5, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialStage_6:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_stage_6 | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "hshp5r", null, null, null, null, null, null, ft_tutorial, fn_tutorial_stage_6, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialPotUpgrade:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_pot_upgrade | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "st3p5n", null, null, null, null, null, null, ft_tutorial, fn_tutorial_pot_upgrade, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.TutorialCookingFirstMegarecipe:
                    {
                        // NONE,NONE | NONE | NONE | NONE | tutorial | tutorial_cooking_firstmegarecipe | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "4r5wxd", null, null, null, null, null, null, ft_tutorial, fn_tutorial_cooking_firstmegarecipe, null, null, null, null };
                        return temp;

                    }


                #region PVP
                // PVP other events
                case AnalyticsEventType.FirstPvpMatch:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | first_pvp_match | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "4pd44a", pt_pvp, null, null, null, null, null, ft_pvp, fn_first_pvp_match, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.FirstPvpWin:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | first_pvp_win | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "xa0h4k", pt_pvp, null, null, null, null, null, ft_pvp, fn_first_pvp_win, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpunLocked:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | pvp_unlocked | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "kgg31k", pt_pvp, null, null, null, null, null, ft_pvp, fn_pvp_unlocked, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpMatch5:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | pvp_match5 | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "viigh9", pt_pvp, null, null, null, null, null, ft_pvp, fn_pvp_match5, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpMatch10:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | pvp_match10 | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "mlq2hq", pt_pvp, null, null, null, null, null, ft_pvp, fn_pvp_match10, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpMatch15:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | pvp_match15 | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ken9u9", pt_pvp, null, null, null, null, null, ft_pvp, fn_pvp_match15, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpMatch20:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | NONE | NONE | pvp | pvp_match20 | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "8nijwf", pt_pvp, null, null, null, null, null, ft_pvp, fn_pvp_match20, null, null, null, null };
                        return temp;

                    }

                case AnalyticsEventType.ServerError:
                    {
                        // pvp,NONE | NONE | NONE | NONE | NONE | error | error | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "pi2rb1", pt_pvp, null, null, null, it_error, it_error, null, null, null, null, null, null };
                        return temp;

                    }

                // PVP_PRE_MATCH
                case AnalyticsEventType.PvpEnter:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_enter | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "u37gad", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_enter, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpAvatarSelect:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_avatar_select | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "2mea48", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_avatar_select, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpNameEnter:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_name_enter | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "kb55dc", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_name_enter, null, null, null, null, null, null };
                        return temp;

                    }

                // LEAGUE
                case AnalyticsEventType.PvpLeagueLoad:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_league_load | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "gkh5w3", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_league_load, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpLeagueGuide:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_league_guide | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "r8wxuf", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_league_guide, null, null, null, null, null, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpLeagueInfo:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_league_info | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "fr656b", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_league_info, null, null, null, null, null, null };
                        return temp;
                    }

                // PVP_PREMATCH_ENTER
                case AnalyticsEventType.PvpPrematchEnter:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_prematch_enter | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "orpg1d", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_prematch_enter, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpPrematchAddPowerup:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_prematch_add_powerup | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "1cgz79", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_prematch_add_powerup, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpPrematchAddPremiuming:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_prematch_add_premiuming | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "67jwh6", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_prematch_add_premiuming, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpReady:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_ready | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "5xsbif", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_ready, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpMatchmakingSuccess:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_matchmaking_success | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "irxs0r", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_matchmaking_success, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpMatchmakingFailed:
                    {
                        // pvp,pre_match | NONE | NONE | NONE | NONE | prematch | pvp_matchmaking_fail | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "mnc6oe", pt_pvp, pn_pre_match, null, null, at_prematch, an_pvp_matchmaking_fail, null, null, null, null, null, null };
                        return temp;

                    }

                // PVP_GAMEPLAY_EVENTS
                case AnalyticsEventType.PvpKitchenLoad:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | kitchen_load | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "hf6ujr", pt_pvp, pn_kitchen, null, null, at_gameplay, an_kitchen_load, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenTap:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | kitchen_tap | NONE | NONE | NONE | NONE | match_id | NONE   
                        List<string> temp = new List<string>() { "bgfs92", pt_pvp, pn_kitchen, null, null, at_gameplay, an_kitchen_tap, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpKitchenDragfailed:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | drag_failed | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "37yv3s", pt_pvp, pn_kitchen, null, null, at_gameplay, an_drag_failed, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpKitchenConverter:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | converter | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "sajnhq", pt_pvp, pn_kitchen, null, null, at_gameplay, an_converter, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpKitchenFoodspoil:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | food_spoil | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "s8ieoq", pt_pvp, pn_kitchen, null, null, at_gameplay, an_food_spoil, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpKitchenConvert:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | convert | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "su246d", pt_pvp, pn_kitchen, null, null, at_gameplay, an_convert, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenServe:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | serve | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "f4aphj", pt_pvp, pn_kitchen, null, null, at_gameplay, an_serve, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenDoneorder:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | done_order | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "2lo21r", pt_pvp, pn_kitchen, null, null, at_gameplay, an_done_order, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenDonestage:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | done_stage | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "hrhwjr", pt_pvp, pn_kitchen, null, null, at_gameplay, an_done_stage, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenRecipe:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | recipe | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "6b0p5z", pt_pvp, pn_kitchen, null, null, at_gameplay, an_recipe, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenTrash:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | trash | NONE | NONE | NONE | type | match_id | NONE 
                        List<string> temp = new List<string>() { "gsgynm", pt_pvp, pn_kitchen, null, null, at_gameplay, an_trash, null, null, null, ot_type, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenBack:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | back | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "1cpop3", pt_pvp, pn_kitchen, null, null, at_gameplay, an_back, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenEndTime:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | end_time | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "as3f4e", pt_pvp, pn_kitchen, null, null, at_gameplay, an_end_time, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenClose:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | close | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "akzlbg", pt_pvp, pn_kitchen, null, null, at_gameplay, an_close, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenusePowerup:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | powerup | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "7obhh0", pt_pvp, pn_kitchen, null, null, at_gameplay, an_powerup, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenCustomerLeft:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | customer_left | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "2rbkli", pt_pvp, pn_kitchen, null, null, at_gameplay, an_customer_left, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                case AnalyticsEventType.PvpKitchenCustomerArrive:
                    {
                        // pvp,kitchen | NONE | NONE | NONE | NONE | gameplay | customer_arrive | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "93lmej", pt_pvp, pn_kitchen, null, null, at_gameplay, an_customer_arrive, null, null, null, null, ot_matchId, null };
                        return temp;
                    }

                // RESULT EVENTS
                case AnalyticsEventType.PvpResultWinPopup:
                    {
                        // pvp,result | result | win | NONE | NONE | win_popup | match_win | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "emfmy4", pt_pvp, pt_result, gt_result, gn_win, at_win_popup, an_match_win, null, null, null, null, ot_matchId, null };
                        return temp;

                    }
                case AnalyticsEventType.PvpResultLose:
                    {
                        // pvp,result | result | lose | lose | NONE | lose | match_lose | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "pyjxz5", pt_pvp, pt_result, gt_result, gn_lose, at_lose, an_match_lose, null, null, null, null, ot_matchId, null };
                        return temp;

                    }

                case AnalyticsEventType.PvpResultConfirm:
                    {
                        // pvp,result | NONE | NONE | NONE | NONE | confirm | confirm | NONE | NONE | NONE | NONE | match_id | NONE 
                        List<string> temp = new List<string>() { "7rjhcs", pt_pvp, pt_result, null, null, at_confirm, an_confirm, null, null, null, null, ot_matchId, null };
                        return temp;
                    }
                #endregion
                // NO_ADJUST_TOKEN
                case AnalyticsEventType.SS_Energy:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "x4uk8h", null, null, null, null, null, null, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SS_Gold:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "mkgnci", null, null, null, null, null, null, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SS_Gem:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "w9lzw1", null, null, null, null, null, null, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SS_Mega:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "qq6bxq", null, null, null, null, null, null, null, null, null, null, null, null };
                        return temp;

                    }
                case AnalyticsEventType.SS_Premium:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "ujzkix", null, null, null, null, null, null, null, null, null, null, null, null };
                        return temp;

                    }

                // SINK/SOURCE
                case AnalyticsEventType.SinkAndSource:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | sink_source | sink_source | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "khhagt", null, null, null, null, at_sink_source, at_sink_source, null, null, null, null, null, null };
                        return temp;

                    }

                // CHEAT
                case AnalyticsEventType.Cheat:
                    {
                        // NONE,NONE | NONE | NONE | NONE | NONE | $type | $detail | NONE | NONE | NONE | NONE | NONE | NONE 
                        List<string> temp = new List<string>() { "1g5b9c", null, null, null, null, ot_type, ot_detail, null, null, null, null, null, null };
                        return temp;
                    }
                // DEFAULT
                default:
                    {
                        // Any event type without a case falls through to this empty list, which
                        // RefactorEvent treats as out of range.
                        List<string> temp = new List<string>() { };
                        return temp;

                    }
            }
            #endregion
        }

        /// <summary>
        /// Maps each single-player kitchen event to its multiplayer variant, but only while
        /// KitchenManagerUtility.IsPvpMatch() is true. All other events, including result events,
        /// pass through unchanged. A new kitchen event type needs a case both here and in
        /// FindAdjustToken.
        /// </summary>
        private AnalyticsEventType FindAdjustTokenPvp(AnalyticsEventType evType)
        {
            if (KitchenManagerUtility.IsPvpMatch())
            {
                switch (evType)
                {
                    case AnalyticsEventType.KitchenLoad:
                        return AnalyticsEventType.PvpKitchenLoad;
                    case AnalyticsEventType.KitchenTap:
                        return AnalyticsEventType.PvpKitchenTap;
                    case AnalyticsEventType.KitchenDragFailed:
                        return AnalyticsEventType.PvpKitchenDragfailed;
                    case AnalyticsEventType.KitchenConverter:
                        return AnalyticsEventType.PvpKitchenConverter;
                    case AnalyticsEventType.KitchenFoodSpoiled:
                        return AnalyticsEventType.PvpKitchenFoodspoil;
                    case AnalyticsEventType.KitchenConvert:
                        return AnalyticsEventType.PvpKitchenConvert;
                    case AnalyticsEventType.KitchenServe:
                        return AnalyticsEventType.PvpKitchenServe;
                    case AnalyticsEventType.KitchenDoneOrder:
                        return AnalyticsEventType.PvpKitchenDoneorder;
                    case AnalyticsEventType.KitchenDoneStage:
                        return AnalyticsEventType.PvpKitchenDonestage;
                    case AnalyticsEventType.KitchenRecipe:
                        return AnalyticsEventType.PvpKitchenRecipe;
                    case AnalyticsEventType.KitchenTrash:
                        return AnalyticsEventType.PvpKitchenTrash;
                    case AnalyticsEventType.KitchenBack:
                        return AnalyticsEventType.PvpKitchenBack;
                    case AnalyticsEventType.KitchenEndTime:
                        return AnalyticsEventType.PvpKitchenEndTime;
                    case AnalyticsEventType.KitchenClose:
                        return AnalyticsEventType.PvpKitchenClose;
                    case AnalyticsEventType.KitchenItemPowerup:
                        return AnalyticsEventType.PvpKitchenusePowerup;
                    case AnalyticsEventType.KitchenCustomerLeft:
                        return AnalyticsEventType.PvpKitchenCustomerLeft;
                    case AnalyticsEventType.KitchenCustomerArrive:
                        return AnalyticsEventType.PvpKitchenCustomerArrive;
                }
            }
            // This is reached outside a multiplayer match, and also for any event without a
            // mapping above.
            return evType;
        }


        /// <summary>
        /// Resolves the event into its service token and fills the thirteen standard parameters.
        /// The steps run in a fixed order: swap in the multiplayer variant, fetch its slot list,
        /// replace key slots with runtime values, then write the named parameters. The method
        /// returns the token, or whatever token was stored before if no slot list exists.
        /// </summary>
        public string RefactorEvent()
        {

            // This must run before the lookup, because the multiplayer kitchen variants have their
            // own tokens and slot lists. The field itself is overwritten, so GetAdjustEventName
            // reports the variant name afterwards.
            eventName = FindAdjustTokenPvp(eventName);

            // The list is built fresh on every call, so the replacements below never change the
            // table for later events.
            List<string> adjEv = FindAdjustToken(this.eventName);

            // get parameter from Custom Event
            if (adjEv.Count > 12)
            {
                // Every slot, including the token in slot 0, is checked against the parameter
                // keys. A slot whose text equals a key takes that key's value. A slot with no
                // matching key keeps its own text. For example, the slot "match_id" with
                // params_["match_id"] = "42" sends "42", but with no such key it sends the text
                // "match_id" itself.
                for (int i = 0; i < adjEv.Count; i++)
                {
                    // Null slots are skipped because a Dictionary key cannot be null and those
                    // slots carry no value.
                    if (adjEv[i] != null && params_.ContainsKey(adjEv[i]))
                    {
                        // The stored value must be a string, or this cast throws
                        // InvalidCastException. Values added through the public AddParam are
                        // always strings or null.
                        adjEv[i] = (string)params_[adjEv[i]];
                    }
                }
                // redefine params
                this.eventToken = adjEv[0];
                // These calls bind to the private string overload, which is the better match for a
                // string argument. That overload overwrites existing keys and ignores nulls, so a
                // null slot leaves any earlier value under that name unchanged.
                AddParam("page_type", adjEv[1]);
                AddParam("page_name", adjEv[2]);
                AddParam("general_type", adjEv[3]);
                AddParam("general_name", adjEv[4]);
                AddParam("activity_type", adjEv[5]);
                AddParam("activity_name", adjEv[6]);
                AddParam("flag_type", adjEv[7]);
                AddParam("flag_name", adjEv[8]);
                AddParam("item_type", adjEv[9]);
                AddParam("item_name", adjEv[10]);
                AddParam("page_number", adjEv[11]);
                AddParam("page_source", adjEv[12]);
            }
            else
            {
                // The default branch returns an empty list, so any event type without a case ends
                // up here. No parameters are written, and the returned token is whatever was
                // stored before, which is null on a fresh object.
                Debug.LogError("ADJUST Refactor out of range: " + eventName.ToString());
            }
            return this.eventToken;
        }


        /// <summary>
        /// Unlike the public overload, this one overwrites an existing key, so a parameter the
        /// caller set with the same name is replaced. A null value adds nothing.
        /// </summary>
        private void AddParam(string paramName, string value)
        {
            if (value != null)
            {
                params_[paramName] = value;
            }
        }
    }
}
