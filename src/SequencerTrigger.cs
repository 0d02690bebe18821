/// <summary>
/// What starts a level action sequencer: a call to Begin, or a key event.
/// </summary>
public enum SequencerTrigger
{
	ManualStart,
	KeyEvent,
}
