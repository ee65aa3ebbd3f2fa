/*
 * Each static string property turns a fixed key into text with one call to
 * LocalizationManager.GetTranslation, so menu, credits and error screens can read a translated
 * string by property name instead of repeating the key literal. Nothing is cached: every read
 * calls GetTranslation again, so a read after the active language changes returns whatever
 * GetTranslation gives at that moment. The class keeps no state of its own and needs no set-up
 * call. Most property names equal their keys. Three keys contain a space, comma or hyphen, and
 * their properties write those characters as underscores.
 */
namespace I2.Loc
{
	/// <summary>
	/// The class is static, so it has no instances and no fields, and every member is a get-only
	/// property. Callers read a value as ScriptLocalization.MENU_LABEL_OK and cannot assign it.
	/// Entries follow ordinal order of their key strings. That is why CREDITS_ARTIST comes before
	/// CREDITS_ART_DIRECTOR ('I' sorts before '_') and why MENU_VERSION comes before
	/// Menu_CopyrightText.
	/// </summary>
	public static class ScriptLocalization
	{
		/// <summary>
		/// Credit role labels start here. The string literal in each getter is the only link to the
		/// translation table. Renaming a property leaves its lookup unchanged, while editing the
		/// literal points the property at a different entry.
		/// </summary>
		public static string CREDITS_3D_MODELING
		{
			// The getter body runs on every read. If a caller stores the result in a field, that
			// field keeps the text of the language that was active when it was read.
			get { return LocalizationManager.GetTranslation ("CREDITS_3D_MODELING"); }
		}
		
		public static string CREDITS_ANIMATION
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ANIMATION"); }
		}
		
		/// <summary>
		/// CREDITS_ANIMATION, CREDITS_ANIMATION_DIRECTOR and CREDITS_ANIMATOR are three independent
		/// keys. No property derives one from another, so each needs its own translated entry.
		/// </summary>
		public static string CREDITS_ANIMATION_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ANIMATION_DIRECTOR"); }
		}
		
		public static string CREDITS_ANIMATOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ANIMATOR"); }
		}
		
		public static string CREDITS_ART
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ART"); }
		}
		
		/// <summary>
		/// CREDITS_ARTIST and the next property, CREDITS_ARTIST_PLURAL, are separate keys. Nothing
		/// here picks singular or plural from a count, so the caller chooses which property to
		/// read, for example the plural one for a heading over three names. FONT, IMAGE, PROGRAMMER
		/// and MENU_OPTIONS_SHADOW follow the same pattern.
		/// </summary>
		public static string CREDITS_ARTIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ARTIST"); }
		}
		
		public static string CREDITS_ARTIST_PLURAL
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ARTIST_PLURAL"); }
		}
		
		public static string CREDITS_ART_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ART_DIRECTOR"); }
		}
		
		/// <summary>
		/// CREDITS_ASSISTANT, CREDITS_ASSOCIATE, CREDITS_JUNIOR, CREDITS_LEAD and CREDITS_SENIOR
		/// return standalone words. No property here joins a modifier to a role. A title built from
		/// CREDITS_SENIOR and CREDITS_PROGRAMMER is assembled by the caller, so word order comes
		/// from that caller rather than from any translation.
		/// </summary>
		public static string CREDITS_ASSISTANT
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ASSISTANT"); }
		}
		
		public static string CREDITS_ASSOCIATE
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_ASSOCIATE"); }
		}
		
		public static string CREDITS_AUDIO_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_AUDIO_DIRECTOR"); }
		}
		
		public static string CREDITS_CHARACTER_DESIGNER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CHARACTER_DESIGNER"); }
		}
		
		/// <summary>
		/// Each getter takes no arguments. A role label can therefore only return the fixed text
		/// stored for its key, and any person's name shown beside it must be added by the code that
		/// displays the credits.
		/// </summary>
		public static string CREDITS_CHIEF_TECH_OFFICER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CHIEF_TECH_OFFICER"); }
		}
		
		public static string CREDITS_CINEMATICS_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CINEMATICS_DIRECTOR"); }
		}
		
		public static string CREDITS_CINEMATIC_ANIMATOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CINEMATIC_ANIMATOR"); }
		}
		
		public static string CREDITS_CODE
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CODE"); }
		}
		
		public static string CREDITS_COMPOSER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_COMPOSER"); }
		}
		
		public static string CREDITS_CONCEPT_ARTIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CONCEPT_ARTIST"); }
		}
		
		public static string CREDITS_CREATIVE_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_CREATIVE_DIRECTOR"); }
		}
		
		public static string CREDITS_DATABASE_ADMIN
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_DATABASE_ADMIN"); }
		}
		
		/// <summary>
		/// The key looked up here has a space between DESIGN and DIRECTOR, while the property name
		/// uses an underscore. A search for the property name will not find the key text, and a key
		/// written as CREDITS_DESIGN_DIRECTOR would be a different entry.
		/// </summary>
		public static string CREDITS_DESIGN_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_DESIGN DIRECTOR"); }
		}
		
		/// <summary>
		/// CREDITS_DEVELOPED_BY is a phrase label like the role labels. No studio or person name is
		/// joined to it in this class.
		/// </summary>
		public static string CREDITS_DEVELOPED_BY
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_DEVELOPED_BY"); }
		}
		
		public static string CREDITS_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_DIRECTOR"); }
		}
		
		public static string CREDITS_FOLEY_ARTIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_FOLEY_ARTIST"); }
		}
		
		public static string CREDITS_FONT
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_FONT"); }
		}
		
		public static string CREDITS_FONT_PLURAL
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_FONT_PLURAL"); }
		}
		
		public static string CREDITS_GAME
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GAME"); }
		}
		
		/// <summary>
		/// Activity and person forms are kept as separate keys, for example CREDITS_GAME_DESIGN and
		/// CREDITS_GAME_DESIGNER. LEVEL_DESIGN and LEVEL_DESIGNER, PROGRAMMING and PROGRAMMER, and
		/// VOICE_ACTING and VOICE_ACTOR work the same way. Translating one form does not fill in
		/// the other.
		/// </summary>
		public static string CREDITS_GAME_DESIGN
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GAME_DESIGN"); }
		}
		
		public static string CREDITS_GAME_DESIGNER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GAME_DESIGNER"); }
		}
		
		public static string CREDITS_GAME_DEVELOPER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GAME_DEVELOPER"); }
		}
		
		public static string CREDITS_GAME_DEVELOPMENT
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GAME_DEVELOPMENT"); }
		}
		
		public static string CREDITS_GRAPHIC_DESIGNER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_GRAPHIC_DESIGNER"); }
		}
		
		public static string CREDITS_IMAGE
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_IMAGE"); }
		}
		
		public static string CREDITS_IMAGE_PLURAL
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_IMAGE_PLURAL"); }
		}
		
		public static string CREDITS_INTERFACE_ARTIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_INTERFACE_ARTIST"); }
		}
		
		public static string CREDITS_JUNIOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_JUNIOR"); }
		}
		
		/// <summary>
		/// CREDITS_LEAD is a separate entry from CREDITS_LEAD_PROGRAMMER and CREDITS_TEST_LEAD.
		/// Changing the text of the bare word does not change the combined titles, which have their
		/// own keys.
		/// </summary>
		public static string CREDITS_LEAD
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_LEAD"); }
		}
		
		public static string CREDITS_LEAD_PROGRAMMER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_LEAD_PROGRAMMER"); }
		}
		
		public static string CREDITS_LEVEL_DESIGN
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_LEVEL_DESIGN"); }
		}
		
		public static string CREDITS_LEVEL_DESIGNER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_LEVEL_DESIGNER"); }
		}
		
		public static string CREDITS_LOCALIZATION
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_LOCALIZATION"); }
		}
		
		public static string CREDITS_MANUSCRIPT
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_MANUSCRIPT"); }
		}
		
		public static string CREDITS_MODELS
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_MODELS"); }
		}
		
		public static string CREDITS_MUSICIAN
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_MUSICIAN"); }
		}
		
		public static string CREDITS_POLYGLOT
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_POLYGLOT"); }
		}
		
		public static string CREDITS_PRODUCER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PRODUCER"); }
		}
		
		public static string CREDITS_PRODUCTION
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PRODUCTION"); }
		}
		
		public static string CREDITS_PROGRAMMER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PROGRAMMER"); }
		}
		
		public static string CREDITS_PROGRAMMER_PLURAL
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PROGRAMMER_PLURAL"); }
		}
		
		public static string CREDITS_PROGRAMMING
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PROGRAMMING"); }
		}
		
		public static string CREDITS_PROGRAM_MANAGER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PROGRAM_MANAGER"); }
		}
		
		public static string CREDITS_PROJECT_MANAGER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PROJECT_MANAGER"); }
		}
		
		public static string CREDITS_PUBLISHER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_PUBLISHER"); }
		}
		
		public static string CREDITS_RECORDIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_RECORDIST"); }
		}
		
		/// <summary>
		/// CREDITS_SCRIPT_WRITER and CREDITS_WRITER are distinct keys even though both names end in
		/// WRITER. Each returns only its own entry.
		/// </summary>
		public static string CREDITS_SCRIPT_WRITER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SCRIPT_WRITER"); }
		}
		
		public static string CREDITS_SENIOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SENIOR"); }
		}
		
		public static string CREDITS_SFX
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SFX"); }
		}
		
		public static string CREDITS_SOUNDTRACK
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SOUNDTRACK"); }
		}
		
		public static string CREDITS_SOUND_DESIGNER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SOUND_DESIGNER"); }
		}
		
		public static string CREDITS_SOUND_ENGINEER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SOUND_ENGINEER"); }
		}
		
		/// <summary>
		/// CREDITS_SPECIAL_THANKS and CREDITS_SPECIAL_THANKS_TO are two entries. Whatever wording
		/// makes the second one lead into a list of names comes from the stored translation, not
		/// from this class.
		/// </summary>
		public static string CREDITS_SPECIAL_THANKS
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SPECIAL_THANKS"); }
		}
		
		public static string CREDITS_SPECIAL_THANKS_TO
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_SPECIAL_THANKS_TO"); }
		}
		
		public static string CREDITS_TECHNICAL_ARTIST
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TECHNICAL_ARTIST"); }
		}
		
		public static string CREDITS_TECHNICAL_DIRECTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TECHNICAL_DIRECTOR"); }
		}
		
		public static string CREDITS_TESTER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TESTER"); }
		}
		
		/// <summary>
		/// CREDITS_TEST_LEAD and CREDITS_TEST_MANAGER sort after CREDITS_TESTER because ordinal
		/// order puts 'E' before '_'. Keep this order when inserting a key so that neighbouring
		/// entries stay easy to find.
		/// </summary>
		public static string CREDITS_TEST_LEAD
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TEST_LEAD"); }
		}
		
		public static string CREDITS_TEST_MANAGER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TEST_MANAGER"); }
		}
		
		public static string CREDITS_TRANSLATION
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_TRANSLATION"); }
		}
		
		public static string CREDITS_VFX
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_VFX"); }
		}
		
		public static string CREDITS_VOICE_ACTING
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_VOICE_ACTING"); }
		}
		
		public static string CREDITS_VOICE_ACTOR
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_VOICE_ACTOR"); }
		}
		
		public static string CREDITS_WRITER
		{
			get { return LocalizationManager.GetTranslation ("CREDITS_WRITER"); }
		}
		
		/// <summary>
		/// Error messages start here and are fetched exactly like labels. Because each getter has
		/// no parameters, details such as a device name or a server reply are not inserted into the
		/// text at this point.
		/// </summary>
		public static string ERROR_DEVICE_NOT_FOUND
		{
			get { return LocalizationManager.GetTranslation ("ERROR_DEVICE_NOT_FOUND"); }
		}
		
		public static string ERROR_DEVICE_VR_LEAVING_TRACKAREA
		{
			get { return LocalizationManager.GetTranslation ("ERROR_DEVICE_VR_LEAVING_TRACKAREA"); }
		}
		
		public static string ERROR_DEVICE_VR_NO_HMD
		{
			get { return LocalizationManager.GetTranslation ("ERROR_DEVICE_VR_NO_HMD"); }
		}
		
		/// <summary>
		/// This property returns only the translated text for the ERROR_GENERIC_ERRCODE key. Any
		/// numeric error code shown with it has to be combined with the string by the caller, since
		/// no number enters this getter.
		/// </summary>
		public static string ERROR_GENERIC_ERRCODE
		{
			get { return LocalizationManager.GetTranslation ("ERROR_GENERIC_ERRCODE"); }
		}
		
		public static string ERROR_GENERIC_TEXT
		{
			get { return LocalizationManager.GetTranslation ("ERROR_GENERIC_TEXT"); }
		}
		
		/// <summary>
		/// ERROR_NETWORK_CONNECTION_LOST, ERROR_NETWORK_DISCONNECTED_YOUR_PLAYER and
		/// ERROR_NETWORK_SERVER are three independent entries. Nothing here chooses among them from
		/// a network state, so the code that detects the condition picks the property.
		/// </summary>
		public static string ERROR_NETWORK_CONNECTION_LOST
		{
			get { return LocalizationManager.GetTranslation ("ERROR_NETWORK_CONNECTION_LOST"); }
		}
		
		public static string ERROR_NETWORK_DISCONNECTED_YOUR_PLAYER
		{
			get { return LocalizationManager.GetTranslation ("ERROR_NETWORK_DISCONNECTED_YOUR_PLAYER"); }
		}
		
		public static string ERROR_NETWORK_SERVER
		{
			get { return LocalizationManager.GetTranslation ("ERROR_NETWORK_SERVER"); }
		}
		
		public static string ERROR_SAVE_CORRUPTED
		{
			get { return LocalizationManager.GetTranslation ("ERROR_SAVE_CORRUPTED"); }
		}
		
		/// <summary>
		/// The key contains commas and spaces. Each of those characters becomes an underscore in
		/// the property name, so "POLYGOT, NOT" turns into POLYGOT__NOT, with one underscore for
		/// the comma and one for the space. The lookup still uses the original text with its
		/// punctuation.
		/// </summary>
		public static string FROM_POLYGOT__NOT_IN_USE__STORED_AS_BACKUP
		{
			get { return LocalizationManager.GetTranslation ("FROM POLYGOT, NOT IN USE, STORED AS BACKUP"); }
		}
		
		/// <summary>
		/// The key is written with a hyphen and a space, "IN-GAME LOCALIZATION", and both become
		/// underscores in the property name. The literal must stay as written for the lookup to hit
		/// the same entry.
		/// </summary>
		public static string IN_GAME_LOCALIZATION
		{
			get { return LocalizationManager.GetTranslation ("IN-GAME LOCALIZATION"); }
		}
		
		/// <summary>
		/// This key keeps its mixed case exactly as it appears in the property name. Because the
		/// lookup receives the literal unchanged, the stored entry must use the same spelling.
		/// </summary>
		public static string LANGUAGE_Name_Localised
		{
			get { return LocalizationManager.GetTranslation ("LANGUAGE_Name_Localised"); }
		}
		
		/// <summary>
		/// MENU_IO_LOAD, MENU_IO_LOADING and MENU_IO_LOAD_GAME are separate keys. Showing a loading
		/// state uses the LOADING entry rather than the LOAD text with a suffix added, since this
		/// class does no string building.
		/// </summary>
		public static string MENU_IO_LOAD
		{
			get { return LocalizationManager.GetTranslation ("MENU_IO_LOAD"); }
		}
		
		public static string MENU_IO_LOADING
		{
			get { return LocalizationManager.GetTranslation ("MENU_IO_LOADING"); }
		}
		
		public static string MENU_IO_LOAD_GAME
		{
			get { return LocalizationManager.GetTranslation ("MENU_IO_LOAD_GAME"); }
		}
		
		public static string MENU_IO_PLEASE_WAIT
		{
			get { return LocalizationManager.GetTranslation ("MENU_IO_PLEASE_WAIT"); }
		}
		
		/// <summary>
		/// Confirmation prompts such as MENU_LABEL_ARE_YOU_SURE are plain text. No dialog logic or
		/// answer handling exists in this class.
		/// </summary>
		public static string MENU_LABEL_ARE_YOU_SURE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_ARE_YOU_SURE"); }
		}
		
		/// <summary>
		/// MENU_LABEL_BACK and Menu_Options_Back are different key strings that differ in case and
		/// wording. Editing one entry's translation leaves the other unchanged, so screens using
		/// different properties can show different texts.
		/// </summary>
		public static string MENU_LABEL_BACK
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_BACK"); }
		}
		
		public static string MENU_LABEL_BACKGROUND_MUSIC
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_BACKGROUND_MUSIC"); }
		}
		
		public static string MENU_LABEL_CANCEL
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CANCEL"); }
		}
		
		public static string MENU_LABEL_CLOSE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CLOSE"); }
		}
		
		/// <summary>
		/// MENU_LABEL_CONFIRM_BUTTON is independent of Menu_Options_Confirm further down. Both
		/// exist as separate lookups.
		/// </summary>
		public static string MENU_LABEL_CONFIRM_BUTTON
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CONFIRM_BUTTON"); }
		}
		
		public static string MENU_LABEL_CONTINUE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CONTINUE"); }
		}
		
		/// <summary>
		/// MENU_LABEL_CONTINUE and MENU_LABEL_CONTINUE_QUESTION are separate entries. Any wording
		/// or punctuation that turns the label into a question comes from the stored translation of
		/// the second key, not from code here.
		/// </summary>
		public static string MENU_LABEL_CONTINUE_QUESTION
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CONTINUE_QUESTION"); }
		}
		
		public static string MENU_LABEL_CREDITS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_CREDITS"); }
		}
		
		public static string MENU_LABEL_DESKTOP
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_DESKTOP"); }
		}
		
		/// <summary>
		/// MENU_LABEL_EXIT and Menu_Main_Exit are two different keys. The property a screen reads
		/// decides which translation it shows.
		/// </summary>
		public static string MENU_LABEL_EXIT
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_EXIT"); }
		}
		
		public static string MENU_LABEL_EXTRAS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_EXTRAS"); }
		}
		
		public static string MENU_LABEL_FRAMESPERSEC
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_FRAMESPERSEC"); }
		}
		
		public static string MENU_LABEL_GALLERY
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_GALLERY"); }
		}
		
		public static string MENU_LABEL_GOODBYE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_GOODBYE"); }
		}
		
		public static string MENU_LABEL_GRAPHICS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_GRAPHICS"); }
		}
		
		/// <summary>
		/// MENU_LABEL_IAP is used as it stands. Its getter does the same single lookup as every
		/// other property.
		/// </summary>
		public static string MENU_LABEL_IAP
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_IAP"); }
		}
		
		public static string MENU_LABEL_LANGUAGE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_LANGUAGE"); }
		}
		
		public static string MENU_LABEL_LEVEL
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_LEVEL"); }
		}
		
		public static string MENU_LABEL_MAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_MAIL"); }
		}
		
		public static string MENU_LABEL_MAINMENU
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_MAINMENU"); }
		}
		
		public static string MENU_LABEL_MORE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_MORE"); }
		}
		
		public static string MENU_LABEL_MUSIC
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_MUSIC"); }
		}
		
		public static string MENU_LABEL_MUSIC_PLAYER
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_MUSIC_PLAYER"); }
		}
		
		public static string MENU_LABEL_NEW_GAME
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NEW_GAME"); }
		}
		
		public static string MENU_LABEL_NEXT
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NEXT"); }
		}
		
		public static string MENU_LABEL_NEXT_TRACK
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NEXT_TRACK"); }
		}
		
		/// <summary>
		/// MENU_LABEL_NO, MENU_LABEL_NOPE and MENU_LABEL_NO_CAPS are three entries. NOPE sorts
		/// before NO_CAPS because 'P' comes before '_' in ordinal order.
		/// </summary>
		public static string MENU_LABEL_NO
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NO"); }
		}
		
		public static string MENU_LABEL_NOPE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NOPE"); }
		}
		
		/// <summary>
		/// The caps variant is its own key, not an upper-cased copy of MENU_LABEL_NO. Nothing here
		/// calls ToUpper, so its text is whatever that entry holds in the current language.
		/// </summary>
		public static string MENU_LABEL_NO_CAPS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_NO_CAPS"); }
		}
		
		public static string MENU_LABEL_OK
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_OK"); }
		}
		
		public static string MENU_LABEL_PAUSE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PAUSE"); }
		}
		
		public static string MENU_LABEL_PAUSED
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PAUSED"); }
		}
		
		public static string MENU_LABEL_PLAY
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PLAY"); }
		}
		
		public static string MENU_LABEL_PLAY_AGAIN
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PLAY_AGAIN"); }
		}
		
		/// <summary>
		/// The PRESS_ANYKEY and PRESS_START prompts each have a plain form and a _CONTINUE form.
		/// That makes four keys, and the caller selects one based on the input device and the
		/// context.
		/// </summary>
		public static string MENU_LABEL_PRESS_ANYKEY
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRESS_ANYKEY"); }
		}
		
		public static string MENU_LABEL_PRESS_ANYKEY_CONTINUE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRESS_ANYKEY_CONTINUE"); }
		}
		
		public static string MENU_LABEL_PRESS_START
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRESS_START"); }
		}
		
		public static string MENU_LABEL_PRESS_START_CONTINUE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRESS_START_CONTINUE"); }
		}
		
		public static string MENU_LABEL_PREVIOUS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PREVIOUS"); }
		}
		
		public static string MENU_LABEL_PREVIOUS_TRACK
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PREVIOUS_TRACK"); }
		}
		
		/// <summary>
		/// MENU_LABEL_PRICE returns the label only. No amount or currency passes through this
		/// getter, and MENU_LABEL_PRICE_FREE is a separate entry for the free case.
		/// </summary>
		public static string MENU_LABEL_PRICE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRICE"); }
		}
		
		public static string MENU_LABEL_PRICE_FREE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PRICE_FREE"); }
		}
		
		public static string MENU_LABEL_PURCHASE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_PURCHASE"); }
		}
		
		public static string MENU_LABEL_QUIT
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_QUIT"); }
		}
		
		/// <summary>
		/// MENU_LABEL_QUIT, MENU_LABEL_QUIT_CONFIRM and MENU_LABEL_QUIT_QUESTION are three lookups.
		/// Nothing links them, so a quit dialog that shows a question and a confirm button reads
		/// two properties.
		/// </summary>
		public static string MENU_LABEL_QUIT_CONFIRM
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_QUIT_CONFIRM"); }
		}
		
		public static string MENU_LABEL_QUIT_QUESTION
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_QUIT_QUESTION"); }
		}
		
		public static string MENU_LABEL_REPLAY
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_REPLAY"); }
		}
		
		public static string MENU_LABEL_RETURN
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_RETURN"); }
		}
		
		/// <summary>
		/// MENU_LABEL_RETURN_MAIN and MENU_LABEL_RETURN_MAIN_QUESTION follow the same pattern as
		/// the CONTINUE pair: two independent entries.
		/// </summary>
		public static string MENU_LABEL_RETURN_MAIN
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_RETURN_MAIN"); }
		}
		
		public static string MENU_LABEL_RETURN_MAIN_QUESTION
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_RETURN_MAIN_QUESTION"); }
		}
		
		public static string MENU_LABEL_SHARE
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_SHARE"); }
		}
		
		public static string MENU_LABEL_SKIP
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_SKIP"); }
		}
		
		public static string MENU_LABEL_SOUND
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_SOUND"); }
		}
		
		public static string MENU_LABEL_THANK_YOU
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_THANK_YOU"); }
		}
		
		public static string MENU_LABEL_UNLOCK
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_UNLOCK"); }
		}
		
		public static string MENU_LABEL_VIDEO
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_VIDEO"); }
		}
		
		public static string MENU_LABEL_VOICES
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_VOICES"); }
		}
		
		public static string MENU_LABEL_WARNING
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_WARNING"); }
		}
		
		public static string MENU_LABEL_WELCOME
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_WELCOME"); }
		}
		
		public static string MENU_LABEL_WORLD
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_WORLD"); }
		}
		
		/// <summary>
		/// MENU_LABEL_YEAH, MENU_LABEL_YES and MENU_LABEL_YES_CAPS mirror the NO group. YEAH sorts
		/// before YES because 'A' comes before 'S', and YES_CAPS has its own text rather than a
		/// case-converted YES.
		/// </summary>
		public static string MENU_LABEL_YEAH
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_YEAH"); }
		}
		
		public static string MENU_LABEL_YES
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_YES"); }
		}
		
		public static string MENU_LABEL_YES_CAPS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LABEL_YES_CAPS"); }
		}
		
		/// <summary>
		/// The result is a string like every other property. Code that lays out text according to
		/// it must interpret the returned value itself, because no parsing happens here.
		/// </summary>
		public static string MENU_LANGUAGE_DIRECTION
		{
			get { return LocalizationManager.GetTranslation ("MENU_LANGUAGE_DIRECTION"); }
		}
		
		public static string MENU_LANGUAGE_THIS
		{
			get { return LocalizationManager.GetTranslation ("MENU_LANGUAGE_THIS"); }
		}
		
		/// <summary>
		/// MENU_LANGUAGE_THIS and MENU_LANGUAGE_THIS_EN are two keys. Each is looked up in whatever
		/// language GetTranslation currently uses, and this class adds no language switch for the
		/// _EN one.
		/// </summary>
		public static string MENU_LANGUAGE_THIS_EN
		{
			get { return LocalizationManager.GetTranslation ("MENU_LANGUAGE_THIS_EN"); }
		}
		
		/// <summary>
		/// The login labels, email, forgot, password, register and remember, are display texts
		/// only. No credential data passes through these getters.
		/// </summary>
		public static string MENU_LOGIN
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN"); }
		}
		
		public static string MENU_LOGIN_EMAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN_EMAIL"); }
		}
		
		public static string MENU_LOGIN_FORGOT
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN_FORGOT"); }
		}
		
		public static string MENU_LOGIN_PASSWORD
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN_PASSWORD"); }
		}
		
		public static string MENU_LOGIN_REGISTER
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN_REGISTER"); }
		}
		
		public static string MENU_LOGIN_REMEMBER
		{
			get { return LocalizationManager.GetTranslation ("MENU_LOGIN_REMEMBER"); }
		}
		
		/// <summary>
		/// Short and long forms are separate entries: MENU_MODE_CHALLENGE and
		/// MENU_MODE_CHALLENGE_MODE, and MENU_MODE_COOP and MENU_MODE_COOPERATIVE. A screen that
		/// swaps one for the other changes which translation it shows.
		/// </summary>
		public static string MENU_MODE_CHALLENGE
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_CHALLENGE"); }
		}
		
		public static string MENU_MODE_CHALLENGE_MODE
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_CHALLENGE_MODE"); }
		}
		
		public static string MENU_MODE_COOP
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_COOP"); }
		}
		
		public static string MENU_MODE_COOPERATIVE
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_COOPERATIVE"); }
		}
		
		public static string MENU_MODE_DEATHMATCH
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_DEATHMATCH"); }
		}
		
		public static string MENU_MODE_HELP
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_HELP"); }
		}
		
		public static string MENU_MODE_INSTRUCTIONS
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_INSTRUCTIONS"); }
		}
		
		/// <summary>
		/// MENU_MODE_MULTIPLAYER has _LOCAL and _ONLINE variants, and MENU_MODE_PLAY_ONLINE is yet
		/// another key. Four mode labels can therefore differ in every language.
		/// </summary>
		public static string MENU_MODE_MULTIPLAYER
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_MULTIPLAYER"); }
		}
		
		public static string MENU_MODE_MULTIPLAYER_LOCAL
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_MULTIPLAYER_LOCAL"); }
		}
		
		public static string MENU_MODE_MULTIPLAYER_ONLINE
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_MULTIPLAYER_ONLINE"); }
		}
		
		public static string MENU_MODE_PLAY_ONLINE
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_PLAY_ONLINE"); }
		}
		
		public static string MENU_MODE_SINGLEPLAYER
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_SINGLEPLAYER"); }
		}
		
		public static string MENU_MODE_TRAINING
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_TRAINING"); }
		}
		
		public static string MENU_MODE_TUTORIAL
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_TUTORIAL"); }
		}
		
		public static string MENU_MODE_VERSUS
		{
			get { return LocalizationManager.GetTranslation ("MENU_MODE_VERSUS"); }
		}
		
		/// <summary>
		/// Settings labels start here. MENU_OPTIONS is the bare heading key, and the MENU_OPTIONS_*
		/// entries after it are independent of the Menu_Options_* and Menu_Graphics_* entries
		/// further down.
		/// </summary>
		public static string MENU_OPTIONS
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS"); }
		}
		
		public static string MENU_OPTIONS_ADVANCEDGRAPHICS
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_ADVANCEDGRAPHICS"); }
		}
		
		public static string MENU_OPTIONS_ANTIALIASING
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_ANTIALIASING"); }
		}
		
		public static string MENU_OPTIONS_BLOOM
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_BLOOM"); }
		}
		
		public static string MENU_OPTIONS_CONTROLS
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_CONTROLS"); }
		}
		
		public static string MENU_OPTIONS_DIFFICULTY
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_DIFFICULTY"); }
		}
		
		public static string MENU_OPTIONS_DISPLAY
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_DISPLAY"); }
		}
		
		public static string MENU_OPTIONS_EFFECT_DETAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_EFFECT_DETAIL"); }
		}
		
		/// <summary>
		/// The three filtering names, ANISOTROPIC, BILINEAR and TRILINEAR, surround
		/// MENU_OPTIONS_FILTERING_MODE only because of ordinal key order. Property order here does
		/// not say which option is the default or how the options rank.
		/// </summary>
		public static string MENU_OPTIONS_FILTERING_ANISOTROPIC
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FILTERING_ANISOTROPIC"); }
		}
		
		public static string MENU_OPTIONS_FILTERING_BILINEAR
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FILTERING_BILINEAR"); }
		}
		
		public static string MENU_OPTIONS_FILTERING_MODE
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FILTERING_MODE"); }
		}
		
		public static string MENU_OPTIONS_FILTERING_TRILINEAR
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FILTERING_TRILINEAR"); }
		}
		
		public static string MENU_OPTIONS_FIRST_PERSON_VIEW
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FIRST_PERSON_VIEW"); }
		}
		
		public static string MENU_OPTIONS_FOV
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FOV"); }
		}
		
		/// <summary>
		/// MENU_OPTIONS_FULLSCREEN and Menu_Graphics_Fullscreen are different keys. The same
		/// applies to MENU_OPTIONS_WINDOWED and Menu_Graphics_Windowed.
		/// </summary>
		public static string MENU_OPTIONS_FULLSCREEN
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_FULLSCREEN"); }
		}
		
		public static string MENU_OPTIONS_GAMEPLAY
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_GAMEPLAY"); }
		}
		
		public static string MENU_OPTIONS_GRAPHICS
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_GRAPHICS"); }
		}
		
		public static string MENU_OPTIONS_HUD
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_HUD"); }
		}
		
		public static string MENU_OPTIONS_MODEL_DETAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_MODEL_DETAIL"); }
		}
		
		public static string MENU_OPTIONS_MULTICORE_RENDERING
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_MULTICORE_RENDERING"); }
		}
		
		public static string MENU_OPTIONS_MUSIC_VOLUME
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_MUSIC_VOLUME"); }
		}
		
		public static string MENU_OPTIONS_NETWORK
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_NETWORK"); }
		}
		
		public static string MENU_OPTIONS_QUALITY
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_QUALITY"); }
		}
		
		public static string MENU_OPTIONS_RESOLUTION
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_RESOLUTION"); }
		}
		
		public static string MENU_OPTIONS_SFX_VOLUME
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SFX_VOLUME"); }
		}
		
		public static string MENU_OPTIONS_SHADER_DETAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SHADER_DETAIL"); }
		}
		
		/// <summary>
		/// MENU_OPTIONS_SHADOW and MENU_OPTIONS_SHADOW_PLURAL are singular and plural entries
		/// chosen by the caller. Nothing here decides between them from a count.
		/// </summary>
		public static string MENU_OPTIONS_SHADOW
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SHADOW"); }
		}
		
		public static string MENU_OPTIONS_SHADOW_PLURAL
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SHADOW_PLURAL"); }
		}
		
		public static string MENU_OPTIONS_SIZE
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SIZE"); }
		}
		
		public static string MENU_OPTIONS_SOUND
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SOUND"); }
		}
		
		public static string MENU_OPTIONS_SOUND_VOLUME
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SOUND_VOLUME"); }
		}
		
		public static string MENU_OPTIONS_SPLITSCREEN
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_SPLITSCREEN"); }
		}
		
		public static string MENU_OPTIONS_TEXTURE_DETAIL
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_TEXTURE_DETAIL"); }
		}
		
		public static string MENU_OPTIONS_THIRD_PERSON_VIEW
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_THIRD_PERSON_VIEW"); }
		}
		
		public static string MENU_OPTIONS_VIDEO
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_VIDEO"); }
		}
		
		public static string MENU_OPTIONS_VIDEO_QUALITY
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_VIDEO_QUALITY"); }
		}
		
		public static string MENU_OPTIONS_VOICE_VOLUME
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_VOICE_VOLUME"); }
		}
		
		public static string MENU_OPTIONS_VSYNC
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_VSYNC"); }
		}
		
		public static string MENU_OPTIONS_WIDESCREEN
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_WIDESCREEN"); }
		}
		
		public static string MENU_OPTIONS_WINDOWED
		{
			get { return LocalizationManager.GetTranslation ("MENU_OPTIONS_WINDOWED"); }
		}
		
		/// <summary>
		/// The setting levels appear in key order: HIGH, LOW, MEDIUM, ULTRA, then VERY_HIGH. That
		/// is not low-to-high order, so a quality list that loops over these properties in
		/// declaration order would show the levels scrambled.
		/// </summary>
		public static string MENU_SETTING_HIGH
		{
			get { return LocalizationManager.GetTranslation ("MENU_SETTING_HIGH"); }
		}
		
		public static string MENU_SETTING_LOW
		{
			get { return LocalizationManager.GetTranslation ("MENU_SETTING_LOW"); }
		}
		
		public static string MENU_SETTING_MEDIUM
		{
			get { return LocalizationManager.GetTranslation ("MENU_SETTING_MEDIUM"); }
		}
		
		public static string MENU_SETTING_ULTRA
		{
			get { return LocalizationManager.GetTranslation ("MENU_SETTING_ULTRA"); }
		}
		
		public static string MENU_SETTING_VERY_HIGH
		{
			get { return LocalizationManager.GetTranslation ("MENU_SETTING_VERY_HIGH"); }
		}
		
		/// <summary>
		/// MENU_VERSION returns the translated text for that key. It does not read a build or
		/// application version, and any number shown beside it must be joined by the caller.
		/// </summary>
		public static string MENU_VERSION
		{
			get { return LocalizationManager.GetTranslation ("MENU_VERSION"); }
		}
		
		/// <summary>
		/// The mixed-case Menu_ keys come after every upper-case MENU_ key, because ordinal
		/// comparison puts 'E' (0x45) before 'e' (0x65). New Menu_ entries belong in this block.
		/// </summary>
		public static string Menu_CopyrightText
		{
			get { return LocalizationManager.GetTranslation ("Menu_CopyrightText"); }
		}
		
		public static string Menu_Gameplay_CenterDot
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_CenterDot"); }
		}
		
		/// <summary>
		/// Controller and keyboard variants are separate keys, for example
		/// FreeLookSensitivityController and FreeLookSensitivityKeyboard. The same pairing applies
		/// to LookSensitivity and the Invert entries, and the caller picks one by input type.
		/// </summary>
		public static string Menu_Gameplay_FreeLookSensitivityController
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_FreeLookSensitivityController"); }
		}
		
		public static string Menu_Gameplay_FreeLookSensitivityKeyboard
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_FreeLookSensitivityKeyboard"); }
		}
		
		/// <summary>
		/// Menu_Gameplay_GyroAcceleration, GyroAngle, GyroMode and GyroSensitivity are label
		/// lookups only. No gyro value passes through these getters.
		/// </summary>
		public static string Menu_Gameplay_GyroAcceleration
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_GyroAcceleration"); }
		}
		
		public static string Menu_Gameplay_GyroAngle
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_GyroAngle"); }
		}
		
		public static string Menu_Gameplay_GyroMode
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_GyroMode"); }
		}
		
		public static string Menu_Gameplay_GyroSensitivity
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_GyroSensitivity"); }
		}
		
		public static string Menu_Gameplay_InvertController
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_InvertController"); }
		}
		
		public static string Menu_Gameplay_InvertFreeController
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_InvertFreeController"); }
		}
		
		public static string Menu_Gameplay_InvertFreeKeyboard
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_InvertFreeKeyboard"); }
		}
		
		public static string Menu_Gameplay_InvertGyro
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_InvertGyro"); }
		}
		
		public static string Menu_Gameplay_InvertKeyboard
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_InvertKeyboard"); }
		}
		
		public static string Menu_Gameplay_LookSensitivityController
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_LookSensitivityController"); }
		}
		
		public static string Menu_Gameplay_LookSensitivityKeyboard
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_LookSensitivityKeyboard"); }
		}
		
		public static string Menu_Gameplay_ToggleFreeLook
		{
			get { return LocalizationManager.GetTranslation ("Menu_Gameplay_ToggleFreeLook"); }
		}
		
		/// <summary>
		/// Menu_Graphics_FramerateCap is the setting name, and the _Full, _Half and _Unlocked
		/// properties are its option labels. The returned strings carry no frame rate, so mapping
		/// an option to a rate happens outside this class.
		/// </summary>
		public static string Menu_Graphics_FramerateCap
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_FramerateCap"); }
		}
		
		public static string Menu_Graphics_FramerateCap_Full
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_FramerateCap_Full"); }
		}
		
		public static string Menu_Graphics_FramerateCap_Half
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_FramerateCap_Half"); }
		}
		
		public static string Menu_Graphics_FramerateCap_Unlocked
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_FramerateCap_Unlocked"); }
		}
		
		public static string Menu_Graphics_Fullscreen
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Fullscreen"); }
		}
		
		public static string Menu_Graphics_MaxWindowed
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_MaxWindowed"); }
		}
		
		public static string Menu_Graphics_Quality
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Quality"); }
		}
		
		/// <summary>
		/// Menu_Graphics_Quality_High, Low, Medium and Ultra are also in key order, not level
		/// order. A picker built from these four properties must impose its own ranking.
		/// </summary>
		public static string Menu_Graphics_Quality_High
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Quality_High"); }
		}
		
		public static string Menu_Graphics_Quality_Low
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Quality_Low"); }
		}
		
		public static string Menu_Graphics_Quality_Medium
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Quality_Medium"); }
		}
		
		public static string Menu_Graphics_Quality_Ultra
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Quality_Ultra"); }
		}
		
		public static string Menu_Graphics_Resolution
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Resolution"); }
		}
		
		/// <summary>
		/// Menu_Graphics_Windowed sorts before Menu_Graphics_WindowedFullscreen because a shorter
		/// prefix comes first in ordinal order. Menu_Graphics_MaxWindowed sits earlier under 'M'.
		/// </summary>
		public static string Menu_Graphics_Windowed
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_Windowed"); }
		}
		
		public static string Menu_Graphics_WindowedFullscreen
		{
			get { return LocalizationManager.GetTranslation ("Menu_Graphics_WindowedFullscreen"); }
		}
		
		/// <summary>
		/// The Menu_Main_* labels for exit, options, resume, start and store are a group distinct
		/// from the MENU_LABEL_* words with similar meanings. Each has its own entry.
		/// </summary>
		public static string Menu_Main_Exit
		{
			get { return LocalizationManager.GetTranslation ("Menu_Main_Exit"); }
		}
		
		public static string Menu_Main_Options
		{
			get { return LocalizationManager.GetTranslation ("Menu_Main_Options"); }
		}
		
		public static string Menu_Main_Resume
		{
			get { return LocalizationManager.GetTranslation ("Menu_Main_Resume"); }
		}
		
		public static string Menu_Main_Start
		{
			get { return LocalizationManager.GetTranslation ("Menu_Main_Start"); }
		}
		
		public static string Menu_Main_Store
		{
			get { return LocalizationManager.GetTranslation ("Menu_Main_Store"); }
		}
		
		public static string Menu_Market_Title
		{
			get { return LocalizationManager.GetTranslation ("Menu_Market_Title"); }
		}
		
		public static string Menu_Options_Back
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Back"); }
		}
		
		public static string Menu_Options_Confirm
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Confirm"); }
		}
		
		public static string Menu_Options_Gameplay
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Gameplay"); }
		}
		
		public static string Menu_Options_Graphics
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Graphics"); }
		}
		
		/// <summary>
		/// Menu_Options_Off and Menu_Options_On are the toggle texts. A settings row that shows a
		/// boolean reads one or the other, and this class holds no state to choose between them.
		/// </summary>
		public static string Menu_Options_Off
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Off"); }
		}
		
		public static string Menu_Options_On
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_On"); }
		}
		
		public static string Menu_Options_Sound
		{
			get { return LocalizationManager.GetTranslation ("Menu_Options_Sound"); }
		}
		
		/// <summary>
		/// The Menu_Sound_* volume labels are separate from MENU_OPTIONS_MUSIC_VOLUME,
		/// MENU_OPTIONS_SFX_VOLUME and MENU_OPTIONS_SOUND_VOLUME. Translating one set leaves the
		/// other set as it was.
		/// </summary>
		public static string Menu_Sound_MasterVolume
		{
			get { return LocalizationManager.GetTranslation ("Menu_Sound_MasterVolume"); }
		}
		
		public static string Menu_Sound_MusicVolume
		{
			get { return LocalizationManager.GetTranslation ("Menu_Sound_MusicVolume"); }
		}
		
		public static string Menu_Sound_SoundsVolume
		{
			get { return LocalizationManager.GetTranslation ("Menu_Sound_SoundsVolume"); }
		}
		
		/// <summary>
		/// Store_Features_Content and Store_Features_Title are two lookups for one section, and
		/// Store_Short is a third. None of them is combined with the others here.
		/// </summary>
		public static string Store_Features_Content
		{
			get { return LocalizationManager.GetTranslation ("Store_Features_Content"); }
		}
		
		public static string Store_Features_Title
		{
			get { return LocalizationManager.GetTranslation ("Store_Features_Title"); }
		}
		
		public static string Store_Short
		{
			get { return LocalizationManager.GetTranslation ("Store_Short"); }
		}
		
		/// <summary>
		/// XDP_LanguageKey is fetched like every other entry. Its key goes to GetTranslation
		/// unchanged, and the returned value is not interpreted in this class.
		/// </summary>
		public static string XDP_LanguageKey
		{
			get { return LocalizationManager.GetTranslation ("XDP_LanguageKey"); }
		}
		
	}//End of class
}//End of namespace
