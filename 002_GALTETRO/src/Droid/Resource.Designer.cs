#pragma warning disable 1591

namespace GALTETRO.Droid {
	
	
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		
		public partial class Id {
			
			/// <summary>alt</summary>
			public const int ALT = 2131689596;
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>ctrl</summary>
			public const int CTRL = 2131689597;
			
			/// <summary>function</summary>
			public const int FUNCTION = 2131689598;
			
			/// <summary>meta</summary>
			public const int META = 2131689599;
			
			/// <summary>shift</summary>
			public const int SHIFT = 2131689600;
			
			/// <summary>sym</summary>
			public const int SYM = 2131689601;
			
			/// <summary>accessibility_action_clickable_span</summary>
			public const int accessibility_action_clickable_span = 2131689500;
			
			/// <summary>accessibility_custom_action_0</summary>
			public const int accessibility_custom_action_0 = 2131689501;
			
			/// <summary>accessibility_custom_action_1</summary>
			public const int accessibility_custom_action_1 = 2131689502;
			
			/// <summary>accessibility_custom_action_10</summary>
			public const int accessibility_custom_action_10 = 2131689503;
			
			/// <summary>accessibility_custom_action_11</summary>
			public const int accessibility_custom_action_11 = 2131689504;
			
			/// <summary>accessibility_custom_action_12</summary>
			public const int accessibility_custom_action_12 = 2131689505;
			
			/// <summary>accessibility_custom_action_13</summary>
			public const int accessibility_custom_action_13 = 2131689506;
			
			/// <summary>accessibility_custom_action_14</summary>
			public const int accessibility_custom_action_14 = 2131689507;
			
			/// <summary>accessibility_custom_action_15</summary>
			public const int accessibility_custom_action_15 = 2131689508;
			
			/// <summary>accessibility_custom_action_16</summary>
			public const int accessibility_custom_action_16 = 2131689509;
			
			/// <summary>accessibility_custom_action_17</summary>
			public const int accessibility_custom_action_17 = 2131689510;
			
			/// <summary>accessibility_custom_action_18</summary>
			public const int accessibility_custom_action_18 = 2131689511;
			
			/// <summary>accessibility_custom_action_19</summary>
			public const int accessibility_custom_action_19 = 2131689512;
			
			/// <summary>accessibility_custom_action_2</summary>
			public const int accessibility_custom_action_2 = 2131689513;
			
			/// <summary>accessibility_custom_action_20</summary>
			public const int accessibility_custom_action_20 = 2131689514;
			
			/// <summary>accessibility_custom_action_21</summary>
			public const int accessibility_custom_action_21 = 2131689515;
			
			/// <summary>accessibility_custom_action_22</summary>
			public const int accessibility_custom_action_22 = 2131689516;
			
			/// <summary>accessibility_custom_action_23</summary>
			public const int accessibility_custom_action_23 = 2131689517;
			
			/// <summary>accessibility_custom_action_24</summary>
			public const int accessibility_custom_action_24 = 2131689518;
			
			/// <summary>accessibility_custom_action_25</summary>
			public const int accessibility_custom_action_25 = 2131689519;
			
			/// <summary>accessibility_custom_action_26</summary>
			public const int accessibility_custom_action_26 = 2131689520;
			
			/// <summary>accessibility_custom_action_27</summary>
			public const int accessibility_custom_action_27 = 2131689521;
			
			/// <summary>accessibility_custom_action_28</summary>
			public const int accessibility_custom_action_28 = 2131689522;
			
			/// <summary>accessibility_custom_action_29</summary>
			public const int accessibility_custom_action_29 = 2131689523;
			
			/// <summary>accessibility_custom_action_3</summary>
			public const int accessibility_custom_action_3 = 2131689524;
			
			/// <summary>accessibility_custom_action_30</summary>
			public const int accessibility_custom_action_30 = 2131689525;
			
			/// <summary>accessibility_custom_action_31</summary>
			public const int accessibility_custom_action_31 = 2131689526;
			
			/// <summary>accessibility_custom_action_4</summary>
			public const int accessibility_custom_action_4 = 2131689527;
			
			/// <summary>accessibility_custom_action_5</summary>
			public const int accessibility_custom_action_5 = 2131689528;
			
			/// <summary>accessibility_custom_action_6</summary>
			public const int accessibility_custom_action_6 = 2131689529;
			
			/// <summary>accessibility_custom_action_7</summary>
			public const int accessibility_custom_action_7 = 2131689530;
			
			/// <summary>accessibility_custom_action_8</summary>
			public const int accessibility_custom_action_8 = 2131689531;
			
			/// <summary>accessibility_custom_action_9</summary>
			public const int accessibility_custom_action_9 = 2131689532;
			
			/// <summary>action0</summary>
			public const int action0 = 2131689754;
			
			/// <summary>action_bar</summary>
			public const int action_bar = 2131689658;
			
			/// <summary>action_bar_activity_content</summary>
			public const int action_bar_activity_content = 2131689480;
			
			/// <summary>action_bar_container</summary>
			public const int action_bar_container = 2131689657;
			
			/// <summary>action_bar_root</summary>
			public const int action_bar_root = 2131689653;
			
			/// <summary>action_bar_spinner</summary>
			public const int action_bar_spinner = 2131689481;
			
			/// <summary>action_bar_subtitle</summary>
			public const int action_bar_subtitle = 2131689623;
			
			/// <summary>action_bar_title</summary>
			public const int action_bar_title = 2131689622;
			
			/// <summary>action_container</summary>
			public const int action_container = 2131689751;
			
			/// <summary>action_context_bar</summary>
			public const int action_context_bar = 2131689659;
			
			/// <summary>action_divider</summary>
			public const int action_divider = 2131689758;
			
			/// <summary>action_image</summary>
			public const int action_image = 2131689752;
			
			/// <summary>action_menu_divider</summary>
			public const int action_menu_divider = 2131689482;
			
			/// <summary>action_menu_presenter</summary>
			public const int action_menu_presenter = 2131689483;
			
			/// <summary>action_mode_bar</summary>
			public const int action_mode_bar = 2131689655;
			
			/// <summary>action_mode_bar_stub</summary>
			public const int action_mode_bar_stub = 2131689654;
			
			/// <summary>action_mode_close_button</summary>
			public const int action_mode_close_button = 2131689624;
			
			/// <summary>action_text</summary>
			public const int action_text = 2131689753;
			
			/// <summary>actions</summary>
			public const int actions = 2131689767;
			
			/// <summary>activity_chooser_view_content</summary>
			public const int activity_chooser_view_content = 2131689625;
			
			/// <summary>add</summary>
			public const int @add = 2131689576;
			
			/// <summary>adjust_height</summary>
			public const int adjust_height = 2131689615;
			
			/// <summary>adjust_width</summary>
			public const int adjust_width = 2131689616;
			
			/// <summary>alertTitle</summary>
			public const int alertTitle = 2131689644;
			
			/// <summary>all</summary>
			public const int all = 2131689610;
			
			/// <summary>always</summary>
			public const int always = 2131689602;
			
			/// <summary>async</summary>
			public const int @async = 2131689611;
			
			/// <summary>auto</summary>
			public const int auto = 2131689554;
			
			/// <summary>beginning</summary>
			public const int beginning = 2131689594;
			
			/// <summary>blocking</summary>
			public const int blocking = 2131689612;
			
			/// <summary>bottom</summary>
			public const int bottom = 2131689558;
			
			/// <summary>bottomtab_navarea</summary>
			public const int bottomtab_navarea = 2131689674;
			
			/// <summary>bottomtab_tabbar</summary>
			public const int bottomtab_tabbar = 2131689675;
			
			/// <summary>browser_actions_header_text</summary>
			public const int browser_actions_header_text = 2131689677;
			
			/// <summary>browser_actions_menu_item_icon</summary>
			public const int browser_actions_menu_item_icon = 2131689679;
			
			/// <summary>browser_actions_menu_item_text</summary>
			public const int browser_actions_menu_item_text = 2131689680;
			
			/// <summary>browser_actions_menu_items</summary>
			public const int browser_actions_menu_items = 2131689678;
			
			/// <summary>browser_actions_menu_view</summary>
			public const int browser_actions_menu_view = 2131689676;
			
			/// <summary>buttonPanel</summary>
			public const int buttonPanel = 2131689631;
			
			/// <summary>cancel_action</summary>
			public const int cancel_action = 2131689755;
			
			/// <summary>center</summary>
			public const int center = 2131689552;
			
			/// <summary>center_horizontal</summary>
			public const int center_horizontal = 2131689559;
			
			/// <summary>center_vertical</summary>
			public const int center_vertical = 2131689560;
			
			/// <summary>checkbox</summary>
			public const int checkbox = 2131689651;
			
			/// <summary>checked</summary>
			public const int @checked = 2131689777;
			
			/// <summary>chronometer</summary>
			public const int chronometer = 2131689763;
			
			/// <summary>clip_horizontal</summary>
			public const int clip_horizontal = 2131689607;
			
			/// <summary>clip_vertical</summary>
			public const int clip_vertical = 2131689608;
			
			/// <summary>collapseActionView</summary>
			public const int collapseActionView = 2131689603;
			
			/// <summary>container</summary>
			public const int container = 2131689684;
			
			/// <summary>content</summary>
			public const int content = 2131689647;
			
			/// <summary>contentPanel</summary>
			public const int contentPanel = 2131689634;
			
			/// <summary>coordinator</summary>
			public const int coordinator = 2131689685;
			
			/// <summary>custom</summary>
			public const int custom = 2131689641;
			
			/// <summary>customPanel</summary>
			public const int customPanel = 2131689640;
			
			/// <summary>dark</summary>
			public const int dark = 2131689620;
			
			/// <summary>decor_content_parent</summary>
			public const int decor_content_parent = 2131689656;
			
			/// <summary>default_activity_button</summary>
			public const int default_activity_button = 2131689628;
			
			/// <summary>design_bottom_sheet</summary>
			public const int design_bottom_sheet = 2131689687;
			
			/// <summary>design_menu_item_action_area</summary>
			public const int design_menu_item_action_area = 2131689692;
			
			/// <summary>design_menu_item_action_area_stub</summary>
			public const int design_menu_item_action_area_stub = 2131689691;
			
			/// <summary>design_menu_item_text</summary>
			public const int design_menu_item_text = 2131689690;
			
			/// <summary>design_navigation_view</summary>
			public const int design_navigation_view = 2131689689;
			
			/// <summary>dialog_button</summary>
			public const int dialog_button = 2131689681;
			
			/// <summary>disableHome</summary>
			public const int disableHome = 2131689586;
			
			/// <summary>edit_query</summary>
			public const int edit_query = 2131689660;
			
			/// <summary>end</summary>
			public const int end = 2131689553;
			
			/// <summary>end_padder</summary>
			public const int end_padder = 2131689769;
			
			/// <summary>enterAlways</summary>
			public const int enterAlways = 2131689546;
			
			/// <summary>enterAlwaysCollapsed</summary>
			public const int enterAlwaysCollapsed = 2131689547;
			
			/// <summary>exitUntilCollapsed</summary>
			public const int exitUntilCollapsed = 2131689548;
			
			/// <summary>expand_activities_button</summary>
			public const int expand_activities_button = 2131689626;
			
			/// <summary>expanded_menu</summary>
			public const int expanded_menu = 2131689650;
			
			/// <summary>fill</summary>
			public const int fill = 2131689575;
			
			/// <summary>fill_horizontal</summary>
			public const int fill_horizontal = 2131689609;
			
			/// <summary>fill_vertical</summary>
			public const int fill_vertical = 2131689561;
			
			/// <summary>filled</summary>
			public const int filled = 2131689582;
			
			/// <summary>fixed</summary>
			public const int @fixed = 2131689573;
			
			/// <summary>flyoutcontent_appbar</summary>
			public const int flyoutcontent_appbar = 2131689696;
			
			/// <summary>flyoutcontent_recycler</summary>
			public const int flyoutcontent_recycler = 2131689697;
			
			/// <summary>forever</summary>
			public const int forever = 2131689613;
			
			/// <summary>ghost_view</summary>
			public const int ghost_view = 2131689490;
			
			/// <summary>ghost_view_holder</summary>
			public const int ghost_view_holder = 2131689491;
			
			/// <summary>group_divider</summary>
			public const int group_divider = 2131689646;
			
			/// <summary>home</summary>
			public const int home = 2131689484;
			
			/// <summary>homeAsUp</summary>
			public const int homeAsUp = 2131689587;
			
			/// <summary>icon</summary>
			public const int icon = 2131689630;
			
			/// <summary>icon_group</summary>
			public const int icon_group = 2131689768;
			
			/// <summary>icon_only</summary>
			public const int icon_only = 2131689617;
			
			/// <summary>ifRoom</summary>
			public const int ifRoom = 2131689604;
			
			/// <summary>image</summary>
			public const int image = 2131689627;
			
			/// <summary>info</summary>
			public const int info = 2131689764;
			
			/// <summary>italic</summary>
			public const int italic = 2131689614;
			
			/// <summary>item_touch_helper_previous_elevation</summary>
			public const int item_touch_helper_previous_elevation = 2131689489;
			
			/// <summary>labeled</summary>
			public const int labeled = 2131689555;
			
			/// <summary>largeLabel</summary>
			public const int largeLabel = 2131689683;
			
			/// <summary>left</summary>
			public const int left = 2131689562;
			
			/// <summary>light</summary>
			public const int light = 2131689621;
			
			/// <summary>line1</summary>
			public const int line1 = 2131689533;
			
			/// <summary>line3</summary>
			public const int line3 = 2131689534;
			
			/// <summary>listMode</summary>
			public const int listMode = 2131689584;
			
			/// <summary>list_item</summary>
			public const int list_item = 2131689629;
			
			/// <summary>main_appbar</summary>
			public const int main_appbar = 2131689770;
			
			/// <summary>main_tablayout</summary>
			public const int main_tablayout = 2131689772;
			
			/// <summary>main_toolbar</summary>
			public const int main_toolbar = 2131689771;
			
			/// <summary>main_viewpager</summary>
			public const int main_viewpager = 2131689773;
			
			/// <summary>masked</summary>
			public const int masked = 2131689782;
			
			/// <summary>media_actions</summary>
			public const int media_actions = 2131689757;
			
			/// <summary>message</summary>
			public const int message = 2131689673;
			
			/// <summary>middle</summary>
			public const int middle = 2131689595;
			
			/// <summary>mini</summary>
			public const int mini = 2131689569;
			
			/// <summary>mr_art</summary>
			public const int mr_art = 2131689731;
			
			/// <summary>mr_cast_checkbox</summary>
			public const int mr_cast_checkbox = 2131689718;
			
			/// <summary>mr_cast_close_button</summary>
			public const int mr_cast_close_button = 2131689710;
			
			/// <summary>mr_cast_divider</summary>
			public const int mr_cast_divider = 2131689706;
			
			/// <summary>mr_cast_group_icon</summary>
			public const int mr_cast_group_icon = 2131689699;
			
			/// <summary>mr_cast_group_name</summary>
			public const int mr_cast_group_name = 2131689701;
			
			/// <summary>mr_cast_group_progress_bar</summary>
			public const int mr_cast_group_progress_bar = 2131689700;
			
			/// <summary>mr_cast_header_name</summary>
			public const int mr_cast_header_name = 2131689707;
			
			/// <summary>mr_cast_list</summary>
			public const int mr_cast_list = 2131689698;
			
			/// <summary>mr_cast_meta_art</summary>
			public const int mr_cast_meta_art = 2131689711;
			
			/// <summary>mr_cast_meta_background</summary>
			public const int mr_cast_meta_background = 2131689708;
			
			/// <summary>mr_cast_meta_black_scrim</summary>
			public const int mr_cast_meta_black_scrim = 2131689709;
			
			/// <summary>mr_cast_meta_subtitle</summary>
			public const int mr_cast_meta_subtitle = 2131689713;
			
			/// <summary>mr_cast_meta_title</summary>
			public const int mr_cast_meta_title = 2131689712;
			
			/// <summary>mr_cast_mute_button</summary>
			public const int mr_cast_mute_button = 2131689704;
			
			/// <summary>mr_cast_route_icon</summary>
			public const int mr_cast_route_icon = 2131689715;
			
			/// <summary>mr_cast_route_name</summary>
			public const int mr_cast_route_name = 2131689717;
			
			/// <summary>mr_cast_route_progress_bar</summary>
			public const int mr_cast_route_progress_bar = 2131689716;
			
			/// <summary>mr_cast_stop_button</summary>
			public const int mr_cast_stop_button = 2131689714;
			
			/// <summary>mr_cast_volume_layout</summary>
			public const int mr_cast_volume_layout = 2131689703;
			
			/// <summary>mr_cast_volume_slider</summary>
			public const int mr_cast_volume_slider = 2131689705;
			
			/// <summary>mr_chooser_list</summary>
			public const int mr_chooser_list = 2131689720;
			
			/// <summary>mr_chooser_route_desc</summary>
			public const int mr_chooser_route_desc = 2131689723;
			
			/// <summary>mr_chooser_route_icon</summary>
			public const int mr_chooser_route_icon = 2131689721;
			
			/// <summary>mr_chooser_route_name</summary>
			public const int mr_chooser_route_name = 2131689722;
			
			/// <summary>mr_chooser_title</summary>
			public const int mr_chooser_title = 2131689719;
			
			/// <summary>mr_close</summary>
			public const int mr_close = 2131689728;
			
			/// <summary>mr_control_divider</summary>
			public const int mr_control_divider = 2131689734;
			
			/// <summary>mr_control_playback_ctrl</summary>
			public const int mr_control_playback_ctrl = 2131689746;
			
			/// <summary>mr_control_subtitle</summary>
			public const int mr_control_subtitle = 2131689749;
			
			/// <summary>mr_control_title</summary>
			public const int mr_control_title = 2131689748;
			
			/// <summary>mr_control_title_container</summary>
			public const int mr_control_title_container = 2131689747;
			
			/// <summary>mr_custom_control</summary>
			public const int mr_custom_control = 2131689729;
			
			/// <summary>mr_default_control</summary>
			public const int mr_default_control = 2131689730;
			
			/// <summary>mr_dialog_area</summary>
			public const int mr_dialog_area = 2131689725;
			
			/// <summary>mr_expandable_area</summary>
			public const int mr_expandable_area = 2131689724;
			
			/// <summary>mr_group_expand_collapse</summary>
			public const int mr_group_expand_collapse = 2131689750;
			
			/// <summary>mr_group_volume_route_name</summary>
			public const int mr_group_volume_route_name = 2131689702;
			
			/// <summary>mr_media_main_control</summary>
			public const int mr_media_main_control = 2131689732;
			
			/// <summary>mr_name</summary>
			public const int mr_name = 2131689727;
			
			/// <summary>mr_picker_close_button</summary>
			public const int mr_picker_close_button = 2131689740;
			
			/// <summary>mr_picker_header_name</summary>
			public const int mr_picker_header_name = 2131689742;
			
			/// <summary>mr_picker_list</summary>
			public const int mr_picker_list = 2131689741;
			
			/// <summary>mr_picker_route_icon</summary>
			public const int mr_picker_route_icon = 2131689743;
			
			/// <summary>mr_picker_route_name</summary>
			public const int mr_picker_route_name = 2131689745;
			
			/// <summary>mr_picker_route_progress_bar</summary>
			public const int mr_picker_route_progress_bar = 2131689744;
			
			/// <summary>mr_playback_control</summary>
			public const int mr_playback_control = 2131689733;
			
			/// <summary>mr_title_bar</summary>
			public const int mr_title_bar = 2131689726;
			
			/// <summary>mr_volume_control</summary>
			public const int mr_volume_control = 2131689735;
			
			/// <summary>mr_volume_group_list</summary>
			public const int mr_volume_group_list = 2131689736;
			
			/// <summary>mr_volume_item_icon</summary>
			public const int mr_volume_item_icon = 2131689738;
			
			/// <summary>mr_volume_slider</summary>
			public const int mr_volume_slider = 2131689739;
			
			/// <summary>mtrl_child_content_container</summary>
			public const int mtrl_child_content_container = 2131689472;
			
			/// <summary>mtrl_internal_children_alpha_tag</summary>
			public const int mtrl_internal_children_alpha_tag = 2131689473;
			
			/// <summary>multiply</summary>
			public const int multiply = 2131689577;
			
			/// <summary>navigation_header_container</summary>
			public const int navigation_header_container = 2131689688;
			
			/// <summary>never</summary>
			public const int never = 2131689605;
			
			/// <summary>none</summary>
			public const int none = 2131689566;
			
			/// <summary>normal</summary>
			public const int normal = 2131689570;
			
			/// <summary>notification_background</summary>
			public const int notification_background = 2131689766;
			
			/// <summary>notification_main_column</summary>
			public const int notification_main_column = 2131689760;
			
			/// <summary>notification_main_column_container</summary>
			public const int notification_main_column_container = 2131689759;
			
			/// <summary>off</summary>
			public const int off = 2131689780;
			
			/// <summary>on</summary>
			public const int on = 2131689779;
			
			/// <summary>outline</summary>
			public const int outline = 2131689583;
			
			/// <summary>parallax</summary>
			public const int parallax = 2131689567;
			
			/// <summary>parentPanel</summary>
			public const int parentPanel = 2131689633;
			
			/// <summary>parent_matrix</summary>
			public const int parent_matrix = 2131689492;
			
			/// <summary>pin</summary>
			public const int pin = 2131689568;
			
			/// <summary>progress_circular</summary>
			public const int progress_circular = 2131689485;
			
			/// <summary>progress_horizontal</summary>
			public const int progress_horizontal = 2131689486;
			
			/// <summary>radio</summary>
			public const int radio = 2131689652;
			
			/// <summary>right</summary>
			public const int right = 2131689563;
			
			/// <summary>right_icon</summary>
			public const int right_icon = 2131689765;
			
			/// <summary>right_side</summary>
			public const int right_side = 2131689761;
			
			/// <summary>save_non_transition_alpha</summary>
			public const int save_non_transition_alpha = 2131689493;
			
			/// <summary>save_overlay_view</summary>
			public const int save_overlay_view = 2131689494;
			
			/// <summary>screen</summary>
			public const int screen = 2131689578;
			
			/// <summary>scroll</summary>
			public const int scroll = 2131689549;
			
			/// <summary>scrollIndicatorDown</summary>
			public const int scrollIndicatorDown = 2131689639;
			
			/// <summary>scrollIndicatorUp</summary>
			public const int scrollIndicatorUp = 2131689635;
			
			/// <summary>scrollView</summary>
			public const int scrollView = 2131689636;
			
			/// <summary>scrollable</summary>
			public const int scrollable = 2131689574;
			
			/// <summary>scv_title</summary>
			public const int scv_title = 2131689776;
			
			/// <summary>search_badge</summary>
			public const int search_badge = 2131689662;
			
			/// <summary>search_bar</summary>
			public const int search_bar = 2131689661;
			
			/// <summary>search_button</summary>
			public const int search_button = 2131689663;
			
			/// <summary>search_close_btn</summary>
			public const int search_close_btn = 2131689668;
			
			/// <summary>search_edit_frame</summary>
			public const int search_edit_frame = 2131689664;
			
			/// <summary>search_go_btn</summary>
			public const int search_go_btn = 2131689670;
			
			/// <summary>search_mag_icon</summary>
			public const int search_mag_icon = 2131689665;
			
			/// <summary>search_plate</summary>
			public const int search_plate = 2131689666;
			
			/// <summary>search_src_text</summary>
			public const int search_src_text = 2131689667;
			
			/// <summary>search_voice_btn</summary>
			public const int search_voice_btn = 2131689671;
			
			/// <summary>select_dialog_listview</summary>
			public const int select_dialog_listview = 2131689672;
			
			/// <summary>selected</summary>
			public const int selected = 2131689556;
			
			/// <summary>shellcontent_appbar</summary>
			public const int shellcontent_appbar = 2131689774;
			
			/// <summary>shellcontent_toolbar</summary>
			public const int shellcontent_toolbar = 2131689775;
			
			/// <summary>shortcut</summary>
			public const int shortcut = 2131689648;
			
			/// <summary>showCustom</summary>
			public const int showCustom = 2131689588;
			
			/// <summary>showHome</summary>
			public const int showHome = 2131689589;
			
			/// <summary>showTitle</summary>
			public const int showTitle = 2131689590;
			
			/// <summary>sliding_tabs</summary>
			public const int sliding_tabs = 2131689694;
			
			/// <summary>smallLabel</summary>
			public const int smallLabel = 2131689682;
			
			/// <summary>snackbar_action</summary>
			public const int snackbar_action = 2131689474;
			
			/// <summary>snackbar_text</summary>
			public const int snackbar_text = 2131689475;
			
			/// <summary>snap</summary>
			public const int snap = 2131689550;
			
			/// <summary>snapMargins</summary>
			public const int snapMargins = 2131689551;
			
			/// <summary>spacer</summary>
			public const int spacer = 2131689632;
			
			/// <summary>split_action_bar</summary>
			public const int split_action_bar = 2131689487;
			
			/// <summary>src_atop</summary>
			public const int src_atop = 2131689579;
			
			/// <summary>src_in</summary>
			public const int src_in = 2131689580;
			
			/// <summary>src_over</summary>
			public const int src_over = 2131689581;
			
			/// <summary>standard</summary>
			public const int standard = 2131689618;
			
			/// <summary>start</summary>
			public const int start = 2131689564;
			
			/// <summary>status_bar_latest_event_content</summary>
			public const int status_bar_latest_event_content = 2131689756;
			
			/// <summary>stretch</summary>
			public const int stretch = 2131689572;
			
			/// <summary>submenuarrow</summary>
			public const int submenuarrow = 2131689649;
			
			/// <summary>submit_area</summary>
			public const int submit_area = 2131689669;
			
			/// <summary>tabMode</summary>
			public const int tabMode = 2131689585;
			
			/// <summary>tag_accessibility_actions</summary>
			public const int tag_accessibility_actions = 2131689535;
			
			/// <summary>tag_accessibility_clickable_spans</summary>
			public const int tag_accessibility_clickable_spans = 2131689536;
			
			/// <summary>tag_accessibility_heading</summary>
			public const int tag_accessibility_heading = 2131689537;
			
			/// <summary>tag_accessibility_pane_title</summary>
			public const int tag_accessibility_pane_title = 2131689538;
			
			/// <summary>tag_screen_reader_focusable</summary>
			public const int tag_screen_reader_focusable = 2131689539;
			
			/// <summary>tag_transition_group</summary>
			public const int tag_transition_group = 2131689540;
			
			/// <summary>tag_unhandled_key_event_manager</summary>
			public const int tag_unhandled_key_event_manager = 2131689541;
			
			/// <summary>tag_unhandled_key_listeners</summary>
			public const int tag_unhandled_key_listeners = 2131689542;
			
			/// <summary>text</summary>
			public const int text = 2131689543;
			
			/// <summary>text2</summary>
			public const int text2 = 2131689544;
			
			/// <summary>textSpacerNoButtons</summary>
			public const int textSpacerNoButtons = 2131689638;
			
			/// <summary>textSpacerNoTitle</summary>
			public const int textSpacerNoTitle = 2131689637;
			
			/// <summary>textStart</summary>
			public const int textStart = 2131689571;
			
			/// <summary>text_input_password_toggle</summary>
			public const int text_input_password_toggle = 2131689693;
			
			/// <summary>textinput_counter</summary>
			public const int textinput_counter = 2131689476;
			
			/// <summary>textinput_error</summary>
			public const int textinput_error = 2131689477;
			
			/// <summary>textinput_helper_text</summary>
			public const int textinput_helper_text = 2131689478;
			
			/// <summary>time</summary>
			public const int time = 2131689762;
			
			/// <summary>title</summary>
			public const int title = 2131689545;
			
			/// <summary>titleDividerNoCustom</summary>
			public const int titleDividerNoCustom = 2131689645;
			
			/// <summary>title_template</summary>
			public const int title_template = 2131689643;
			
			/// <summary>toolbar</summary>
			public const int toolbar = 2131689695;
			
			/// <summary>top</summary>
			public const int top = 2131689565;
			
			/// <summary>topPanel</summary>
			public const int topPanel = 2131689642;
			
			/// <summary>touch_outside</summary>
			public const int touch_outside = 2131689686;
			
			/// <summary>transition_current_scene</summary>
			public const int transition_current_scene = 2131689495;
			
			/// <summary>transition_layout_save</summary>
			public const int transition_layout_save = 2131689496;
			
			/// <summary>transition_position</summary>
			public const int transition_position = 2131689497;
			
			/// <summary>transition_scene_layoutid_cache</summary>
			public const int transition_scene_layoutid_cache = 2131689498;
			
			/// <summary>transition_transform</summary>
			public const int transition_transform = 2131689499;
			
			/// <summary>unchecked</summary>
			public const int @unchecked = 2131689778;
			
			/// <summary>uniform</summary>
			public const int uniform = 2131689592;
			
			/// <summary>unlabeled</summary>
			public const int unlabeled = 2131689557;
			
			/// <summary>up</summary>
			public const int up = 2131689488;
			
			/// <summary>useLogo</summary>
			public const int useLogo = 2131689591;
			
			/// <summary>view_offset_helper</summary>
			public const int view_offset_helper = 2131689479;
			
			/// <summary>visible</summary>
			public const int visible = 2131689781;
			
			/// <summary>volume_item_container</summary>
			public const int volume_item_container = 2131689737;
			
			/// <summary>wide</summary>
			public const int wide = 2131689619;
			
			/// <summary>withText</summary>
			public const int withText = 2131689606;
			
			/// <summary>wrap_content</summary>
			public const int wrap_content = 2131689593;
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			/// <summary>abc_config_activityDefaultDur</summary>
			public const int abc_config_activityDefaultDur = 2131558416;
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>abc_config_activityShortDur</summary>
			public const int abc_config_activityShortDur = 2131558417;
			
			/// <summary>app_bar_elevation_anim_duration</summary>
			public const int app_bar_elevation_anim_duration = 2131558407;
			
			/// <summary>bottom_sheet_slide_duration</summary>
			public const int bottom_sheet_slide_duration = 2131558408;
			
			/// <summary>cancel_button_image_alpha</summary>
			public const int cancel_button_image_alpha = 2131558405;
			
			/// <summary>config_tooltipAnimTime</summary>
			public const int config_tooltipAnimTime = 2131558418;
			
			/// <summary>design_snackbar_text_max_lines</summary>
			public const int design_snackbar_text_max_lines = 2131558406;
			
			/// <summary>design_tab_indicator_anim_duration_ms</summary>
			public const int design_tab_indicator_anim_duration_ms = 2131558409;
			
			/// <summary>google_play_services_version</summary>
			public const int google_play_services_version = 2131558420;
			
			/// <summary>hide_password_duration</summary>
			public const int hide_password_duration = 2131558410;
			
			/// <summary>mr_cast_volume_slider_layout_animation_duration_ms</summary>
			public const int mr_cast_volume_slider_layout_animation_duration_ms = 2131558400;
			
			/// <summary>mr_controller_volume_group_list_animation_duration_ms</summary>
			public const int mr_controller_volume_group_list_animation_duration_ms = 2131558401;
			
			/// <summary>mr_controller_volume_group_list_fade_in_duration_ms</summary>
			public const int mr_controller_volume_group_list_fade_in_duration_ms = 2131558402;
			
			/// <summary>mr_controller_volume_group_list_fade_out_duration_ms</summary>
			public const int mr_controller_volume_group_list_fade_out_duration_ms = 2131558403;
			
			/// <summary>mr_update_routes_delay_ms</summary>
			public const int mr_update_routes_delay_ms = 2131558404;
			
			/// <summary>mtrl_btn_anim_delay_ms</summary>
			public const int mtrl_btn_anim_delay_ms = 2131558411;
			
			/// <summary>mtrl_btn_anim_duration_ms</summary>
			public const int mtrl_btn_anim_duration_ms = 2131558412;
			
			/// <summary>mtrl_chip_anim_duration</summary>
			public const int mtrl_chip_anim_duration = 2131558413;
			
			/// <summary>mtrl_tab_indicator_anim_duration_ms</summary>
			public const int mtrl_tab_indicator_anim_duration_ms = 2131558414;
			
			/// <summary>show_password_duration</summary>
			public const int show_password_duration = 2131558415;
			
			/// <summary>status_bar_notification_info_maxnum</summary>
			public const int status_bar_notification_info_maxnum = 2131558419;
			
			private Integer() {
			}
		}
		
		public partial class Interpolator {
			
			/// <summary>btn_checkbox_checked_mtrl_animation_interpolator_0</summary>
			public const int btn_checkbox_checked_mtrl_animation_interpolator_0 = 2131165184;
			static Interpolator() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>btn_checkbox_checked_mtrl_animation_interpolator_1</summary>
			public const int btn_checkbox_checked_mtrl_animation_interpolator_1 = 2131165185;
			
			/// <summary>btn_checkbox_unchecked_mtrl_animation_interpolator_0</summary>
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_0 = 2131165186;
			
			/// <summary>btn_checkbox_unchecked_mtrl_animation_interpolator_1</summary>
			public const int btn_checkbox_unchecked_mtrl_animation_interpolator_1 = 2131165187;
			
			/// <summary>btn_radio_to_off_mtrl_animation_interpolator_0</summary>
			public const int btn_radio_to_off_mtrl_animation_interpolator_0 = 2131165188;
			
			/// <summary>btn_radio_to_on_mtrl_animation_interpolator_0</summary>
			public const int btn_radio_to_on_mtrl_animation_interpolator_0 = 2131165189;
			
			/// <summary>fast_out_slow_in</summary>
			public const int fast_out_slow_in = 2131165190;
			
			/// <summary>mr_fast_out_slow_in</summary>
			public const int mr_fast_out_slow_in = 2131165191;
			
			/// <summary>mr_linear_out_slow_in</summary>
			public const int mr_linear_out_slow_in = 2131165192;
			
			/// <summary>mtrl_fast_out_linear_in</summary>
			public const int mtrl_fast_out_linear_in = 2131165193;
			
			/// <summary>mtrl_fast_out_slow_in</summary>
			public const int mtrl_fast_out_slow_in = 2131165194;
			
			/// <summary>mtrl_linear</summary>
			public const int mtrl_linear = 2131165195;
			
			/// <summary>mtrl_linear_out_slow_in</summary>
			public const int mtrl_linear_out_slow_in = 2131165196;
			
			private Interpolator() {
			}
		}
		
		public partial class Layout {
			
			/// <summary>abc_action_bar_title_item</summary>
			public const int abc_action_bar_title_item = 2130968576;
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>abc_action_bar_up_container</summary>
			public const int abc_action_bar_up_container = 2130968577;
			
			/// <summary>abc_action_menu_item_layout</summary>
			public const int abc_action_menu_item_layout = 2130968578;
			
			/// <summary>abc_action_menu_layout</summary>
			public const int abc_action_menu_layout = 2130968579;
			
			/// <summary>abc_action_mode_bar</summary>
			public const int abc_action_mode_bar = 2130968580;
			
			/// <summary>abc_action_mode_close_item_material</summary>
			public const int abc_action_mode_close_item_material = 2130968581;
			
			/// <summary>abc_activity_chooser_view</summary>
			public const int abc_activity_chooser_view = 2130968582;
			
			/// <summary>abc_activity_chooser_view_list_item</summary>
			public const int abc_activity_chooser_view_list_item = 2130968583;
			
			/// <summary>abc_alert_dialog_button_bar_material</summary>
			public const int abc_alert_dialog_button_bar_material = 2130968584;
			
			/// <summary>abc_alert_dialog_material</summary>
			public const int abc_alert_dialog_material = 2130968585;
			
			/// <summary>abc_alert_dialog_title_material</summary>
			public const int abc_alert_dialog_title_material = 2130968586;
			
			/// <summary>abc_cascading_menu_item_layout</summary>
			public const int abc_cascading_menu_item_layout = 2130968587;
			
			/// <summary>abc_dialog_title_material</summary>
			public const int abc_dialog_title_material = 2130968588;
			
			/// <summary>abc_expanded_menu_layout</summary>
			public const int abc_expanded_menu_layout = 2130968589;
			
			/// <summary>abc_list_menu_item_checkbox</summary>
			public const int abc_list_menu_item_checkbox = 2130968590;
			
			/// <summary>abc_list_menu_item_icon</summary>
			public const int abc_list_menu_item_icon = 2130968591;
			
			/// <summary>abc_list_menu_item_layout</summary>
			public const int abc_list_menu_item_layout = 2130968592;
			
			/// <summary>abc_list_menu_item_radio</summary>
			public const int abc_list_menu_item_radio = 2130968593;
			
			/// <summary>abc_popup_menu_header_item_layout</summary>
			public const int abc_popup_menu_header_item_layout = 2130968594;
			
			/// <summary>abc_popup_menu_item_layout</summary>
			public const int abc_popup_menu_item_layout = 2130968595;
			
			/// <summary>abc_screen_content_include</summary>
			public const int abc_screen_content_include = 2130968596;
			
			/// <summary>abc_screen_simple</summary>
			public const int abc_screen_simple = 2130968597;
			
			/// <summary>abc_screen_simple_overlay_action_mode</summary>
			public const int abc_screen_simple_overlay_action_mode = 2130968598;
			
			/// <summary>abc_screen_toolbar</summary>
			public const int abc_screen_toolbar = 2130968599;
			
			/// <summary>abc_search_dropdown_item_icons_2line</summary>
			public const int abc_search_dropdown_item_icons_2line = 2130968600;
			
			/// <summary>abc_search_view</summary>
			public const int abc_search_view = 2130968601;
			
			/// <summary>abc_select_dialog_material</summary>
			public const int abc_select_dialog_material = 2130968602;
			
			/// <summary>abc_tooltip</summary>
			public const int abc_tooltip = 2130968603;
			
			/// <summary>BottomTabLayout</summary>
			public const int BottomTabLayout = 2130968604;
			
			/// <summary>browser_actions_context_menu_page</summary>
			public const int browser_actions_context_menu_page = 2130968605;
			
			/// <summary>browser_actions_context_menu_row</summary>
			public const int browser_actions_context_menu_row = 2130968606;
			
			/// <summary>custom_dialog</summary>
			public const int custom_dialog = 2130968607;
			
			/// <summary>design_bottom_navigation_item</summary>
			public const int design_bottom_navigation_item = 2130968608;
			
			/// <summary>design_bottom_sheet_dialog</summary>
			public const int design_bottom_sheet_dialog = 2130968609;
			
			/// <summary>design_layout_snackbar</summary>
			public const int design_layout_snackbar = 2130968610;
			
			/// <summary>design_layout_snackbar_include</summary>
			public const int design_layout_snackbar_include = 2130968611;
			
			/// <summary>design_layout_tab_icon</summary>
			public const int design_layout_tab_icon = 2130968612;
			
			/// <summary>design_layout_tab_text</summary>
			public const int design_layout_tab_text = 2130968613;
			
			/// <summary>design_menu_item_action_area</summary>
			public const int design_menu_item_action_area = 2130968614;
			
			/// <summary>design_navigation_item</summary>
			public const int design_navigation_item = 2130968615;
			
			/// <summary>design_navigation_item_header</summary>
			public const int design_navigation_item_header = 2130968616;
			
			/// <summary>design_navigation_item_separator</summary>
			public const int design_navigation_item_separator = 2130968617;
			
			/// <summary>design_navigation_item_subheader</summary>
			public const int design_navigation_item_subheader = 2130968618;
			
			/// <summary>design_navigation_menu</summary>
			public const int design_navigation_menu = 2130968619;
			
			/// <summary>design_navigation_menu_item</summary>
			public const int design_navigation_menu_item = 2130968620;
			
			/// <summary>design_text_input_password_icon</summary>
			public const int design_text_input_password_icon = 2130968621;
			
			/// <summary>FallbackTabbarDoNotUse</summary>
			public const int FallbackTabbarDoNotUse = 2130968622;
			
			/// <summary>FallbackToolbarDoNotUse</summary>
			public const int FallbackToolbarDoNotUse = 2130968623;
			
			/// <summary>FlyoutContent</summary>
			public const int FlyoutContent = 2130968624;
			
			/// <summary>mr_cast_dialog</summary>
			public const int mr_cast_dialog = 2130968625;
			
			/// <summary>mr_cast_group_item</summary>
			public const int mr_cast_group_item = 2130968626;
			
			/// <summary>mr_cast_group_volume_item</summary>
			public const int mr_cast_group_volume_item = 2130968627;
			
			/// <summary>mr_cast_header_item</summary>
			public const int mr_cast_header_item = 2130968628;
			
			/// <summary>mr_cast_media_metadata</summary>
			public const int mr_cast_media_metadata = 2130968629;
			
			/// <summary>mr_cast_route_item</summary>
			public const int mr_cast_route_item = 2130968630;
			
			/// <summary>mr_chooser_dialog</summary>
			public const int mr_chooser_dialog = 2130968631;
			
			/// <summary>mr_chooser_list_item</summary>
			public const int mr_chooser_list_item = 2130968632;
			
			/// <summary>mr_controller_material_dialog_b</summary>
			public const int mr_controller_material_dialog_b = 2130968633;
			
			/// <summary>mr_controller_volume_item</summary>
			public const int mr_controller_volume_item = 2130968634;
			
			/// <summary>mr_picker_dialog</summary>
			public const int mr_picker_dialog = 2130968635;
			
			/// <summary>mr_picker_header_item</summary>
			public const int mr_picker_header_item = 2130968636;
			
			/// <summary>mr_picker_route_item</summary>
			public const int mr_picker_route_item = 2130968637;
			
			/// <summary>mr_playback_control</summary>
			public const int mr_playback_control = 2130968638;
			
			/// <summary>mr_volume_control</summary>
			public const int mr_volume_control = 2130968639;
			
			/// <summary>mtrl_layout_snackbar</summary>
			public const int mtrl_layout_snackbar = 2130968640;
			
			/// <summary>mtrl_layout_snackbar_include</summary>
			public const int mtrl_layout_snackbar_include = 2130968641;
			
			/// <summary>notification_action</summary>
			public const int notification_action = 2130968642;
			
			/// <summary>notification_action_tombstone</summary>
			public const int notification_action_tombstone = 2130968643;
			
			/// <summary>notification_media_action</summary>
			public const int notification_media_action = 2130968644;
			
			/// <summary>notification_media_cancel_action</summary>
			public const int notification_media_cancel_action = 2130968645;
			
			/// <summary>notification_template_big_media</summary>
			public const int notification_template_big_media = 2130968646;
			
			/// <summary>notification_template_big_media_custom</summary>
			public const int notification_template_big_media_custom = 2130968647;
			
			/// <summary>notification_template_big_media_narrow</summary>
			public const int notification_template_big_media_narrow = 2130968648;
			
			/// <summary>notification_template_big_media_narrow_custom</summary>
			public const int notification_template_big_media_narrow_custom = 2130968649;
			
			/// <summary>notification_template_custom_big</summary>
			public const int notification_template_custom_big = 2130968650;
			
			/// <summary>notification_template_icon_group</summary>
			public const int notification_template_icon_group = 2130968651;
			
			/// <summary>notification_template_lines_media</summary>
			public const int notification_template_lines_media = 2130968652;
			
			/// <summary>notification_template_media</summary>
			public const int notification_template_media = 2130968653;
			
			/// <summary>notification_template_media_custom</summary>
			public const int notification_template_media_custom = 2130968654;
			
			/// <summary>notification_template_part_chronometer</summary>
			public const int notification_template_part_chronometer = 2130968655;
			
			/// <summary>notification_template_part_time</summary>
			public const int notification_template_part_time = 2130968656;
			
			/// <summary>RootLayout</summary>
			public const int RootLayout = 2130968657;
			
			/// <summary>select_dialog_item_material</summary>
			public const int select_dialog_item_material = 2130968658;
			
			/// <summary>select_dialog_multichoice_material</summary>
			public const int select_dialog_multichoice_material = 2130968659;
			
			/// <summary>select_dialog_singlechoice_material</summary>
			public const int select_dialog_singlechoice_material = 2130968660;
			
			/// <summary>ShellContent</summary>
			public const int ShellContent = 2130968661;
			
			/// <summary>ShowcaseViewTitleLayout</summary>
			public const int ShowcaseViewTitleLayout = 2130968662;
			
			/// <summary>support_simple_spinner_dropdown_item</summary>
			public const int support_simple_spinner_dropdown_item = 2130968663;
			
			/// <summary>Tabbar</summary>
			public const int Tabbar = 2130968664;
			
			/// <summary>Toolbar</summary>
			public const int Toolbar = 2130968665;
			
			private Layout() {
			}
		}
		
		public partial class Mipmap {
			
			/// <summary>icon</summary>
			public const int icon = 2130903040;
			static Mipmap() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>icon_round</summary>
			public const int icon_round = 2130903041;
			
			/// <summary>launcher_foreground</summary>
			public const int launcher_foreground = 2130903042;
			
			private Mipmap() {
			}
		}
		
		public partial class String {
			
			/// <summary>abc_action_bar_home_description</summary>
			public const int abc_action_bar_home_description = 2131296293;
			static String() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>abc_action_bar_up_description</summary>
			public const int abc_action_bar_up_description = 2131296294;
			
			/// <summary>abc_action_menu_overflow_description</summary>
			public const int abc_action_menu_overflow_description = 2131296295;
			
			/// <summary>abc_action_mode_done</summary>
			public const int abc_action_mode_done = 2131296296;
			
			/// <summary>abc_activity_chooser_view_see_all</summary>
			public const int abc_activity_chooser_view_see_all = 2131296297;
			
			/// <summary>abc_activitychooserview_choose_application</summary>
			public const int abc_activitychooserview_choose_application = 2131296298;
			
			/// <summary>abc_capital_off</summary>
			public const int abc_capital_off = 2131296299;
			
			/// <summary>abc_capital_on</summary>
			public const int abc_capital_on = 2131296300;
			
			/// <summary>abc_menu_alt_shortcut_label</summary>
			public const int abc_menu_alt_shortcut_label = 2131296301;
			
			/// <summary>abc_menu_ctrl_shortcut_label</summary>
			public const int abc_menu_ctrl_shortcut_label = 2131296302;
			
			/// <summary>abc_menu_delete_shortcut_label</summary>
			public const int abc_menu_delete_shortcut_label = 2131296303;
			
			/// <summary>abc_menu_enter_shortcut_label</summary>
			public const int abc_menu_enter_shortcut_label = 2131296304;
			
			/// <summary>abc_menu_function_shortcut_label</summary>
			public const int abc_menu_function_shortcut_label = 2131296305;
			
			/// <summary>abc_menu_meta_shortcut_label</summary>
			public const int abc_menu_meta_shortcut_label = 2131296306;
			
			/// <summary>abc_menu_shift_shortcut_label</summary>
			public const int abc_menu_shift_shortcut_label = 2131296307;
			
			/// <summary>abc_menu_space_shortcut_label</summary>
			public const int abc_menu_space_shortcut_label = 2131296308;
			
			/// <summary>abc_menu_sym_shortcut_label</summary>
			public const int abc_menu_sym_shortcut_label = 2131296309;
			
			/// <summary>abc_prepend_shortcut_label</summary>
			public const int abc_prepend_shortcut_label = 2131296310;
			
			/// <summary>abc_search_hint</summary>
			public const int abc_search_hint = 2131296311;
			
			/// <summary>abc_searchview_description_clear</summary>
			public const int abc_searchview_description_clear = 2131296312;
			
			/// <summary>abc_searchview_description_query</summary>
			public const int abc_searchview_description_query = 2131296313;
			
			/// <summary>abc_searchview_description_search</summary>
			public const int abc_searchview_description_search = 2131296314;
			
			/// <summary>abc_searchview_description_submit</summary>
			public const int abc_searchview_description_submit = 2131296315;
			
			/// <summary>abc_searchview_description_voice</summary>
			public const int abc_searchview_description_voice = 2131296316;
			
			/// <summary>abc_shareactionprovider_share_with</summary>
			public const int abc_shareactionprovider_share_with = 2131296317;
			
			/// <summary>abc_shareactionprovider_share_with_application</summary>
			public const int abc_shareactionprovider_share_with_application = 2131296318;
			
			/// <summary>abc_toolbar_collapse_description</summary>
			public const int abc_toolbar_collapse_description = 2131296319;
			
			/// <summary>app_name</summary>
			public const int app_name = 2131296341;
			
			/// <summary>appbar_scrolling_view_behavior</summary>
			public const int appbar_scrolling_view_behavior = 2131296280;
			
			/// <summary>bottom_sheet_behavior</summary>
			public const int bottom_sheet_behavior = 2131296281;
			
			/// <summary>character_counter_content_description</summary>
			public const int character_counter_content_description = 2131296282;
			
			/// <summary>character_counter_pattern</summary>
			public const int character_counter_pattern = 2131296283;
			
			/// <summary>common_google_play_services_enable_button</summary>
			public const int common_google_play_services_enable_button = 2131296323;
			
			/// <summary>common_google_play_services_enable_text</summary>
			public const int common_google_play_services_enable_text = 2131296324;
			
			/// <summary>common_google_play_services_enable_title</summary>
			public const int common_google_play_services_enable_title = 2131296325;
			
			/// <summary>common_google_play_services_install_button</summary>
			public const int common_google_play_services_install_button = 2131296326;
			
			/// <summary>common_google_play_services_install_text</summary>
			public const int common_google_play_services_install_text = 2131296327;
			
			/// <summary>common_google_play_services_install_title</summary>
			public const int common_google_play_services_install_title = 2131296328;
			
			/// <summary>common_google_play_services_notification_channel_name</summary>
			public const int common_google_play_services_notification_channel_name = 2131296329;
			
			/// <summary>common_google_play_services_notification_ticker</summary>
			public const int common_google_play_services_notification_ticker = 2131296330;
			
			/// <summary>common_google_play_services_unknown_issue</summary>
			public const int common_google_play_services_unknown_issue = 2131296322;
			
			/// <summary>common_google_play_services_unsupported_text</summary>
			public const int common_google_play_services_unsupported_text = 2131296331;
			
			/// <summary>common_google_play_services_update_button</summary>
			public const int common_google_play_services_update_button = 2131296332;
			
			/// <summary>common_google_play_services_update_text</summary>
			public const int common_google_play_services_update_text = 2131296333;
			
			/// <summary>common_google_play_services_update_title</summary>
			public const int common_google_play_services_update_title = 2131296334;
			
			/// <summary>common_google_play_services_updating_text</summary>
			public const int common_google_play_services_updating_text = 2131296335;
			
			/// <summary>common_google_play_services_wear_update_text</summary>
			public const int common_google_play_services_wear_update_text = 2131296336;
			
			/// <summary>common_open_on_phone</summary>
			public const int common_open_on_phone = 2131296337;
			
			/// <summary>common_signin_button_text</summary>
			public const int common_signin_button_text = 2131296338;
			
			/// <summary>common_signin_button_text_long</summary>
			public const int common_signin_button_text_long = 2131296339;
			
			/// <summary>default_web_client_id</summary>
			public const int default_web_client_id = 2131296345;
			
			/// <summary>fab_transformation_scrim_behavior</summary>
			public const int fab_transformation_scrim_behavior = 2131296284;
			
			/// <summary>fab_transformation_sheet_behavior</summary>
			public const int fab_transformation_sheet_behavior = 2131296285;
			
			/// <summary>fcm_fallback_notification_channel_label</summary>
			public const int fcm_fallback_notification_channel_label = 2131296340;
			
			/// <summary>firebase_database_url</summary>
			public const int firebase_database_url = 2131296346;
			
			/// <summary>gcm_defaultSenderId</summary>
			public const int gcm_defaultSenderId = 2131296343;
			
			/// <summary>google_api_key</summary>
			public const int google_api_key = 2131296347;
			
			/// <summary>google_app_id</summary>
			public const int google_app_id = 2131296344;
			
			/// <summary>google_crash_reporting_api_key</summary>
			public const int google_crash_reporting_api_key = 2131296348;
			
			/// <summary>google_storage_bucket</summary>
			public const int google_storage_bucket = 2131296349;
			
			/// <summary>hide_bottom_view_on_scroll_behavior</summary>
			public const int hide_bottom_view_on_scroll_behavior = 2131296286;
			
			/// <summary>library_name</summary>
			public const int library_name = 2131296342;
			
			/// <summary>mr_button_content_description</summary>
			public const int mr_button_content_description = 2131296256;
			
			/// <summary>mr_cast_button_connected</summary>
			public const int mr_cast_button_connected = 2131296257;
			
			/// <summary>mr_cast_button_connecting</summary>
			public const int mr_cast_button_connecting = 2131296258;
			
			/// <summary>mr_cast_button_disconnected</summary>
			public const int mr_cast_button_disconnected = 2131296259;
			
			/// <summary>mr_cast_dialog_title_view_placeholder</summary>
			public const int mr_cast_dialog_title_view_placeholder = 2131296260;
			
			/// <summary>mr_chooser_searching</summary>
			public const int mr_chooser_searching = 2131296261;
			
			/// <summary>mr_chooser_title</summary>
			public const int mr_chooser_title = 2131296262;
			
			/// <summary>mr_controller_album_art</summary>
			public const int mr_controller_album_art = 2131296263;
			
			/// <summary>mr_controller_casting_screen</summary>
			public const int mr_controller_casting_screen = 2131296264;
			
			/// <summary>mr_controller_close_description</summary>
			public const int mr_controller_close_description = 2131296265;
			
			/// <summary>mr_controller_collapse_group</summary>
			public const int mr_controller_collapse_group = 2131296266;
			
			/// <summary>mr_controller_disconnect</summary>
			public const int mr_controller_disconnect = 2131296267;
			
			/// <summary>mr_controller_expand_group</summary>
			public const int mr_controller_expand_group = 2131296268;
			
			/// <summary>mr_controller_no_info_available</summary>
			public const int mr_controller_no_info_available = 2131296269;
			
			/// <summary>mr_controller_no_media_selected</summary>
			public const int mr_controller_no_media_selected = 2131296270;
			
			/// <summary>mr_controller_pause</summary>
			public const int mr_controller_pause = 2131296271;
			
			/// <summary>mr_controller_play</summary>
			public const int mr_controller_play = 2131296272;
			
			/// <summary>mr_controller_stop</summary>
			public const int mr_controller_stop = 2131296273;
			
			/// <summary>mr_controller_stop_casting</summary>
			public const int mr_controller_stop_casting = 2131296274;
			
			/// <summary>mr_controller_volume_slider</summary>
			public const int mr_controller_volume_slider = 2131296275;
			
			/// <summary>mr_dialog_groupable_header</summary>
			public const int mr_dialog_groupable_header = 2131296276;
			
			/// <summary>mr_dialog_transferable_header</summary>
			public const int mr_dialog_transferable_header = 2131296277;
			
			/// <summary>mr_system_route_name</summary>
			public const int mr_system_route_name = 2131296278;
			
			/// <summary>mr_user_route_category_name</summary>
			public const int mr_user_route_category_name = 2131296279;
			
			/// <summary>mtrl_chip_close_icon_content_description</summary>
			public const int mtrl_chip_close_icon_content_description = 2131296287;
			
			/// <summary>password_toggle_content_description</summary>
			public const int password_toggle_content_description = 2131296288;
			
			/// <summary>path_password_eye</summary>
			public const int path_password_eye = 2131296289;
			
			/// <summary>path_password_eye_mask_strike_through</summary>
			public const int path_password_eye_mask_strike_through = 2131296290;
			
			/// <summary>path_password_eye_mask_visible</summary>
			public const int path_password_eye_mask_visible = 2131296291;
			
			/// <summary>path_password_strike_through</summary>
			public const int path_password_strike_through = 2131296292;
			
			/// <summary>project_id</summary>
			public const int project_id = 2131296350;
			
			/// <summary>search_menu_title</summary>
			public const int search_menu_title = 2131296320;
			
			/// <summary>status_bar_notification_info_overflow</summary>
			public const int status_bar_notification_info_overflow = 2131296321;
			
			private String() {
			}
		}
		
		public partial class Styleable {
			
			public static int[] ActionBar;
			
			public static int[] ActionBarLayout;
			
			public static int[] ActionMenuItemView;
			
			public static int[] ActionMode;
			
			public static int[] ActivityChooserView;
			
			public static int[] AlertDialog;
			
			public static int[] AnimatedStateListDrawableCompat;
			
			public static int[] AnimatedStateListDrawableItem;
			
			public static int[] AnimatedStateListDrawableTransition;
			
			public static int[] AppBarLayout;
			
			public static int[] AppBarLayoutStates;
			
			public static int[] AppBarLayout_Layout;
			
			public static int[] AppCompatImageView;
			
			public static int[] AppCompatSeekBar;
			
			public static int[] AppCompatTextHelper;
			
			public static int[] AppCompatTextView;
			
			public static int[] AppCompatTheme;
			
			public static int[] BottomAppBar;
			
			public static int[] BottomNavigationView;
			
			public static int[] BottomSheetBehavior_Layout;
			
			public static int[] ButtonBarLayout;
			
			public static int[] CardView;
			
			public static int[] Chip;
			
			public static int[] ChipGroup;
			
			public static int[] CollapsingToolbarLayout;
			
			public static int[] CollapsingToolbarLayout_Layout;
			
			public static int[] ColorStateListItem;
			
			public static int[] CompoundButton;
			
			public static int[] CoordinatorLayout;
			
			public static int[] CoordinatorLayout_Layout;
			
			public static int[] DesignTheme;
			
			public static int[] DrawerArrowToggle;
			
			public static int[] FloatingActionButton;
			
			public static int[] FloatingActionButton_Behavior_Layout;
			
			public static int[] FlowLayout;
			
			public static int[] FontFamily;
			
			public static int[] FontFamilyFont;
			
			public static int[] ForegroundLinearLayout;
			
			public static int[] GradientColor;
			
			public static int[] GradientColorItem;
			
			public static int[] LinearLayoutCompat;
			
			public static int[] LinearLayoutCompat_Layout;
			
			public static int[] ListPopupWindow;
			
			public static int[] LoadingImageView;
			
			public static int[] MaterialButton;
			
			public static int[] MaterialCardView;
			
			public static int[] MaterialComponentsTheme;
			
			public static int[] MediaRouteButton;
			
			public static int[] MenuGroup;
			
			public static int[] MenuItem;
			
			public static int[] MenuView;
			
			public static int[] NavigationView;
			
			public static int[] PopupWindow;
			
			public static int[] PopupWindowBackgroundState;
			
			public static int[] RecycleListView;
			
			public static int[] RecyclerView;
			
			public static int[] ScrimInsetsFrameLayout;
			
			public static int[] ScrollingViewBehavior_Layout;
			
			public static int[] SearchView;
			
			public static int[] SignInButton;
			
			public static int[] Snackbar;
			
			public static int[] SnackbarLayout;
			
			public static int[] Spinner;
			
			public static int[] StateListDrawable;
			
			public static int[] StateListDrawableItem;
			
			public static int[] SwitchCompat;
			
			public static int[] TabItem;
			
			public static int[] TabLayout;
			
			public static int[] TextAppearance;
			
			public static int[] TextInputLayout;
			
			public static int[] ThemeEnforcement;
			
			public static int[] Toolbar;
			
			public static int[] View;
			
			public static int[] ViewBackgroundHelper;
			
			public static int[] ViewStubCompat;
		}
	}
}
#pragma warning restore 1591
