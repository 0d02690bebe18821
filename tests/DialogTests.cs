/*
 * Tests PTUIDialogManager's queue and two ad dialogs. Queued dialogs open in turn behind a
 * backdrop, a delayed dialog waits with its backdrop already up, and the ad dialogs run each
 * callback once. The constructor sets up audio for every test.
 */
using UnityEngine;
using Xunit;

public class DialogTests : TestScene
{
	public DialogTests()
	{
		Scene.Audio();
	}

	[Fact]
	public void QueuedDialogsShowOneAtATimeBehindTheBackdrop()
	{
		int pressedFirst = 0;
		Scene.Dialogs();
		PTUIDialogDefinition first = Scene.Definition("First", "STR_NEW_VERSION_TITLE", "STR_NEW_VERSION_MESSAGE", "STR_OK", () => pressedFirst++);
		PTUIDialogDefinition second = Scene.Definition("Second", "STR_TUT_SHOP_TITLE", "STR_TUT_SHOP_MESSAGE", "STR_CONTINUE", null);
		second.SetExtendedMessage("More.");
		PTUIDialogManager.QueueDialog(first);
		PTUIDialogManager.QueueDialog(second, PTUIDialogManager.BackgroundMode.Solid);
		// Queueing opens nothing until the next frame, although the queue already counts as busy.
		Assert.False(PTUIDialogManager.IsDialogActive());
		Assert.True(PTUIDialogManager.IsDialogActiveOrQueued());

		EngineHost.Frame(0.1f);
		PTUIDefaultDialog dialog = DefaultDialog;
		Assert.True(dialog.IsOpen());
		// The title and labels are the localised strings for the given keys, and with only one
		// button given, B is hidden.
		Assert.Equal("Update available", Label(dialog, "Title"));
		Assert.Equal("OK", Label(dialog, "A/ALabel"));
		Assert.False(dialog.transform.Find("B").gameObject.activeSelf);
		CanvasGroup solid = GameObject.Find("Solid").GetComponent<CanvasGroup>();
		EngineHost.Frames(3, 0.1f);
		Assert.Equal(1f, solid.alpha);

		// Clicking A calls the callback at once. The manager records result 0 on the next frame
		// and opens the second dialog on the frame after that.
		dialog.transform.Find("A").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
		Assert.Equal(1, pressedFirst);
		EngineHost.Frame(0.1f);
		Assert.Equal(0, PTUIDialogManager.GetResult());
		EngineHost.Frame(0.1f);
		Assert.True(dialog.IsOpen());
		// The extended message is added after a newline.
		Assert.Equal("Spend your salvage here.\nMore.", Label(dialog, "Message"));

		dialog.PressButtonA();
		EngineHost.Frames(5, 0.1f);
		Assert.False(PTUIDialogManager.IsDialogActiveOrQueued());
		// Once the queue is empty, the solid backdrop is turned off.
		Assert.False(solid.gameObject.activeSelf);
	}

	[Fact]
	public void DelayedDialogOpensAfterItsDelayWithItsBackdropUp()
	{
		Scene.Dialogs();
		// With a 0.5 s delay the manager counts as active at once, but GetActiveDialog stays null
		// through 0.6 s of 0.1 s frames, and the dialog is open after the next frame.
		PTUIDialogManager.QueueDialog(Scene.Definition("Later", "STR_OK", "STR_OK", "STR_OK", null), PTUIDialogManager.BackgroundMode.Blur, 0.5f);
		EngineHost.Frame(0.1f);
		Assert.True(PTUIDialogManager.IsDialogActive());
		Assert.Null(PTUIDialogManager.GetActiveDialog());
		CanvasGroup blur = GameObject.Find("Blur").GetComponent<CanvasGroup>();
		EngineHost.Frames(5, 0.1f);
		Assert.Null(PTUIDialogManager.GetActiveDialog());
		// the backdrop covers the screen at alpha 0 while the dialog waits
		Assert.True(blur.gameObject.activeSelf);
		Assert.Equal(0f, blur.alpha);
		EngineHost.Frame(0.1f);
		Assert.True(PTUIDialogManager.GetActiveDialog().IsOpen());
	}

	[Fact]
	public void AdDialogsCloseAndCallBackOnce()
	{
		UIDialog_AdConfirmation confirm = Scene.Inactive<UIDialog_AdConfirmation>("AdConfirm");
		Scene.Texts(confirm, "m_messageLabel");
		int yes = 0, no = 0;
		confirm.Open();
		confirm.SetOnPositiveButton(() => yes++);
		confirm.SetOnNegativeButton(() => no++);
		confirm.Continue();
		Assert.False(confirm.IsOpen());
		Assert.Equal(1, yes);
		confirm.Open();
		confirm.Close();
		// Closing first means the later Cancel finds a closed dialog and does not call the
		// negative callback.
		confirm.Cancel();
		Assert.Equal(0, no);

		UIDialog_AdReward reward = Scene.Inactive<UIDialog_AdReward>("AdReward");
		Scene.Texts(reward, "m_messageLabel");
		int granted = 0;
		reward.Open();
		reward.SetOnContinuePressed(() => granted++);
		reward.Continue();
		// A second Continue grants nothing more.
		reward.Continue();
		Assert.Equal(1, granted);
		Assert.False(reward.IsOpen());
	}
}
