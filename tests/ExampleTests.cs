/*
 * Boots the touch and alert examples and checks which object each printed event reaches. Touches
 * come either from touch, drag and release commands or from raw Input.touches frames. Fingers sets
 * the touches for one 0.02 s frame, so a series of calls plays a many-finger gesture frame by
 * frame.
 */
using UnityEngine;
using Xunit;

// Touch routing and the native alert.
public class ExampleTests
{
	/// <summary>
	/// Looked up on every access, since each Boot builds the scene anew.
	/// </summary>
	static GameObject Mover { get { return GameObject.FindObjectOfType<TouchMover>().gameObject; } }

	[Fact]
	public void TouchRoutingMovesTheMoverUnderTheFinger()
	{
		Harness.Boot("touch");
		// The screen point (360, 896) lands on Mover, and dragging to (200, 900) moves it to
		// (-1.25, 2.03, 0).
		string output = Harness.Run("touch 360 896");
		Assert.Contains("Mover got OnTouchDown at (360.00, 896.00)", output);
		Assert.Contains("OnTouchDown", output);

		output = Harness.Run("drag 200 900");
		Assert.Contains("Mover got OnTouchDrag at (200.00, 900.00), stands at (-1.25, 2.03, 0.00)", output);
		output = Harness.Run("release");
		// A touch that moved before release is not a tap.
		Assert.DoesNotContain("OnTap", output);
		Assert.Contains("Mover got OnTouchUp", output);
	}

	[Fact]
	public void ATouchThatDoesNotMoveIsATapAndATouchOnNothingSendsNothing()
	{
		Harness.Boot("touch");
		string output = Harness.Run("touch 360 384", "release");
		Assert.Contains("Pad got OnTouchDown", output);
		// On a touch that does not move, OnTap must be sent before OnTouchUp.
		Assert.True(output.IndexOf("Pad got OnTap") < output.IndexOf("Pad got OnTouchUp"));
		Assert.DoesNotContain("Mover", output);

		// A touch that starts on no object sends no event for its whole course, even when dragged.
		Assert.Equal("", Harness.Run("touch 10 10", "drag 20 20", "release"));
	}

	[Fact]
	public void AListenerGetsEveryEventAndALockSendsNothing()
	{
		Harness.Boot("touch");
		ACHmultiTouch touch = ACHmultiTouch.instance;
		// With Pad set as listener, Pad gets every event, including those of a touch over Mover.
		touch.SetListener(System.Array.Find(Object.FindObjectsOfType<TouchLog>(), t => t.name == "Pad").gameObject);
		string output = Harness.Run("touch 360 896", "release");
		Assert.Contains("Pad got OnTouchDown at (360.00, 896.00)", output);
		Assert.Contains("Pad got OnTouchUp", output);
		Assert.DoesNotContain("Mover", output);

		touch.ClearListener();
		touch.Lock();
		// While locked, nothing is sent and Mover stays at its start position (0, 2, 0).
		Assert.Equal("", Harness.Run("touch 360 896", "drag 100 100", "release"));
		Assert.Equal(new Vector3(0f, 2f, 0f), Mover.transform.position);
	}

	// One frame with these fingers down.
	static string Fingers(params Touch[] touches)
	{
		Input.touches = touches;
		return Harness.Run("wait 0.02");
	}

	static Touch Finger(int id, TouchPhase phase, float x, float y)
	{
		return new Touch { fingerId = id, phase = phase, position = new Vector2(x, y) };
	}

	[Fact]
	public void EachFingerKeepsItsReceiverWhateverItsIndexOrId()
	{
		Harness.Boot("touch");
		// Finger 0 lifts and comes back while finger 1 stays down and moves to another index in
		// the array. Each finger must still reach its own receiver: finger 1's end reaches Pad and
		// finger 0's move reaches Mover.
		Fingers(Finger(0, TouchPhase.Began, 360, 896), Finger(1, TouchPhase.Began, 360, 384));
		Fingers(Finger(0, TouchPhase.Ended, 360, 896), Finger(1, TouchPhase.Stationary, 360, 384));
		Fingers(Finger(1, TouchPhase.Stationary, 360, 384), Finger(0, TouchPhase.Began, 360, 896));
		string output = Fingers(Finger(1, TouchPhase.Ended, 360, 384), Finger(0, TouchPhase.Moved, 200, 900));
		Assert.Contains("Pad got OnTouchUp", output);
		Assert.Contains("Mover got OnTouchDrag at (200.00, 900.00)", output);

		// A new finger id, 7, starts on Pad; its move must reach Pad without an exception.
		Fingers(Finger(0, TouchPhase.Ended, 200, 900), Finger(7, TouchPhase.Began, 360, 384));
		output = Fingers(Finger(7, TouchPhase.Moved, 370, 384));
		Assert.Contains("Pad got OnTouchDrag at (370.00, 384.00)", output);
		Assert.DoesNotContain("Exception", output);
	}

	[Fact]
	public void TheAlertReportsItsTagAndThePressedButton()
	{
		Harness.Boot("alert");
		Harness.Run("wait 1");
		// The alert prints its tag, 10, and the number of the pressed button, 2.
		Assert.Contains("CS Alertview tag= 10 clicked= 2", Harness.Run("tap Button2"));
		// Once a button is pressed the alert is gone, so Cancel is no longer there to tap.
		Assert.Contains("> no button Cancel", Harness.Run("wait 0.1", "tap Cancel"));
	}
}
