/*
 * Tracks which menu page has focus and, each frame while MainMenu reports paused, handles back,
 * left and right input for that page. SwitchState stores the page in current and asks that page's
 * navigation object to reselect its remembered item. Back input either closes the community or
 * credits panel, returns from options to the title, or resets a sub-page's index and returns to
 * options through MainMenu. Left and right presses on any page other than title, community or
 * credits go to GraphicsOptions.ProccesKeys.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MenuController : MonoBehaviour, IMoveHandler {

	public enum _state { title, options, graphics, sound, gameplay, community, online, credits}

	public SelectableControllerNavigation TitleNav;
	public SelectableControllerNavigation OptionsNav;
	public SelectableControllerNavigation GraphicsNav;
	public SelectableControllerNavigation SoundNav;
	public SelectableControllerNavigation GameplayNav;
	public SelectableControllerNavigation OnlineNav;
	public SelectableControllerNavigation CommunityNav;
	public SelectableControllerNavigation CreditsNav;

	public _state current;

	public GameObject selected;

	/// <summary>
	/// The event system sends move events to this object while it is selected, so each navigation
	/// step plays the menu click sound.
	/// </summary>
	public void OnMove(AxisEventData eventData)
	{
		MainMenu.Instance.PlaySound();
	}

	void Update()
	{
		// Nothing here runs during gameplay, so menu keys such as Escape or A are left to the game
		// while unpaused.
		if( !MainMenu.Instance.Paused ) return;

		// selected holds the event system's selection from the end of the previous frame. If it
		// was lost, tilting the stick at least 0.1 restores the current page's item and gives the
		// controller focus back.
		if( selected == null )
		{
			if( InControl.InputManager.ActiveDevice.LeftStick.Value.magnitude >= 0.1f ) SwitchState( current );
		}

		if( current == _state.community )
		{
			if( InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyUp( KeyCode.Backspace ) || Input.GetKeyUp( KeyCode.Escape ) )
			{
				// The press is cleared here so the same Action2 press is not handled again by
				// other code in this frame after the panel closes.
				InControl.InputManager.ActiveDevice.Action2.ClearInputState();
                CommunityNav.ResetCurrntIndex();
				MainMenu.Instance.CloseCommunity();
			}
		}
		else if (current == _state.credits)
		{
			if (InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyUp(KeyCode.Backspace) || Input.GetKeyUp(KeyCode.Escape))
			{
				InControl.InputManager.ActiveDevice.Action2.ClearInputState();
				CreditsNav.ResetCurrntIndex();
				MainMenu.Instance.CloseCredits();
			}
		}
		else if( current != _state.title )
		{
			// false means left and true means right. Only one direction is sent per frame, and
			// left wins if both are pressed.
			if( InControl.InputManager.ActiveDevice.LeftStick.Left.WasPressed || InControl.InputManager.ActiveDevice.DPadLeft.WasPressed || Input.GetKeyDown( KeyCode.A ) || Input.GetKeyDown( KeyCode.LeftArrow ) )
			{
				GraphicsOptions.Instance.ProccesKeys( false );
			}
			else if( InControl.InputManager.ActiveDevice.LeftStick.Right.WasPressed || InControl.InputManager.ActiveDevice.DPadRight.WasPressed || Input.GetKeyDown( KeyCode.D ) || Input.GetKeyDown( KeyCode.RightArrow ) )
			{
				GraphicsOptions.Instance.ProccesKeys( true );
			}

			if( InControl.InputManager.ActiveDevice.Action2.WasPressed || Input.GetKeyUp( KeyCode.Backspace ) || Input.GetKeyUp( KeyCode.Escape ) ) 
			{
				InControl.InputManager.ActiveDevice.Action2.ClearInputState();
				// Backing out of options goes to the title. Backing out of graphics, sound,
				// gameplay or online resets that page's index so it opens at its first item next
				// time, then returns to the options buttons.
				if( current == _state.options )
				{
                    OptionsNav.ResetCurrntIndex();
					MainMenu.Instance.ToggleMenuStates( _state.title );
				}
				else if( current != _state.options )
				{
					switch( current )
					{
						case _state.graphics: GraphicsNav.ResetCurrntIndex(); break;
						case _state.sound: SoundNav.ResetCurrntIndex();  break;
						case _state.gameplay: GameplayNav.ResetCurrntIndex(); break;
						case _state.community: CommunityNav.ResetCurrntIndex(); MainMenu.Instance.CloseCommunity(); break;
						// CloseOnlinePrompt returns early unless its back button is showing, but
						// ToggleBackOptions below still runs.
						case _state.online: OnlineNav.ResetCurrntIndex(); MainMenu.Instance.CloseOnlinePrompt(); break;
					}
					MainMenu.Instance.ToggleBackOptions();
				}
			}
		}

        selected = EventSystem.current.currentSelectedGameObject;

    }

	public void SwitchToGraphics() => SwitchState( _state.graphics );
	public void SwitchToSound() => SwitchState( _state.sound );
	public void SwitchToGameplay() => SwitchState( _state.gameplay );
	public void SwitchBack() => SwitchState( _state.options );
	public void SwitchToCommunity() => SwitchState(_state.community);

	/// <summary>
	/// For credits no navigation object is selected; only current changes.
	/// </summary>
	public void SwitchState( _state state )
	{ 
		current = state;
		if( state == _state.title ) TitleNav.SelectCurrentIndex();
		else if( state == _state.options ) OptionsNav.SelectCurrentIndex();
		else if( state == _state.graphics ) GraphicsNav.SelectCurrentIndex();
		else if( state == _state.sound ) SoundNav.SelectCurrentIndex();
		else if( state == _state.gameplay ) GameplayNav.SelectCurrentIndex();
		else if( state == _state.online ) OnlineNav.SelectCurrentIndex();
		else if( state == _state.community ) CommunityNav.SelectCurrentIndex();
	}

}
