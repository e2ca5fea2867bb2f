using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Represents a tutorial step item.
/// 
/// Every tutorial step instance needs to be defined as a simple prefab, provide the information
/// in the inspector and at least add an subclass of <see cref="TutorialStep"/> with the
/// <see cref="PerformTutorialStep"/> method overridable at first using the default behaviour.
/// </summary>
/// <remarks>
/// Every tutorial step can spend all the necessary time it really needs, there isn't a necessary
/// time to be used.
/// </remarks>
/// <see cref="TutorialManager"/>
public class TutorialStep : MonoBehaviour {	

	public string instructionKey;
	public string completionKey;
	/// <summary>
	/// When true, the manager never arms the tap-to-continue warning while this step's instructions
	/// are shown.
	/// </summary>
	public bool customPerformStep;
	
	private bool completed;
	public bool Completed { get { return this.completed; } set { this.completed = value; } }
	
	public virtual void DisplayTutorialStep()
	{
		DisplayManager.Instance.ChangeTutorialMessage(Localization.instance.Get(this.instructionKey));
	}
	
	/// <summary>
	/// The default completes at once. The manager polls Completed every frame, so an override must
	/// set it eventually or the tutorial never advances.
	/// </summary>
	public virtual void PerformTutorialStep () 
	{
		this.Completed = true;
	}
	
	public virtual void ConcludeTutorialStep()
	{
		DisplayManager.Instance.ChangeTutorialMessage(Localization.instance.Get(this.completionKey));
	}
}
