/*
 * Tests a coroutine-wrapping task under a manually stepped engine loop: each test resets the loop,
 * builds tasks from iterators, advances time, then checks Running, Paused and Finished.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class TaskTests
{
	/// <summary>
	/// Shared so PausesItselfLast can pause its own task.
	/// </summary>
	Task task;

	IEnumerator PausesItselfLast()
	{
		yield return new WaitForSeconds(0.1f);
		// Pausing is the final step, so the iterator ends while paused.
		task.Pause();
	}

	IEnumerator Short()
	{
		yield return null;
	}

	IEnumerator Forever()
	{
		while (true)
		{
			yield return null;
		}
	}

	[Fact]
	public void TaskThatPausesItselfAsItsLastStepReadsPausedAndNotRunning()
	{
		EngineLoop.Reset();
		task = new Task(PausesItselfLast(), true);
		Assert.True(task.Running);
		EngineLoop.Run(0.5f);
		Assert.True(task.Paused);
		Assert.False(task.Running);
	}

	[Fact]
	public void StopRaisesFinishedManualAndEndingByItselfDoesNot()
	{
		EngineLoop.Reset();
		bool? stopped = null, ended = null;
		task = new Task(Forever(), true);
		task.Finished += manual => stopped = manual;
		Task other = new Task(Short(), true);
		other.Finished += manual => ended = manual;
		EngineLoop.Run(0.1f);
		task.Stop();
		EngineLoop.Run(0.5f);
		Assert.False(task.Running);
		Assert.True(stopped);
		// Short ended by itself, so its Finished argument should be false.
		Assert.False(ended);
	}

	[Fact]
	public void StartedTaskTakesItsFirstStepOnTheNextFrame()
	{
		EngineLoop.Reset();
		int steps = 0;
		IEnumerator Count()
		{
			steps++;
			yield break;
		}
		new Task(Count(), true);
		// Construction alone does not run Count's first step.
		Assert.Equal(0, steps);
		EngineLoop.Step();
		Assert.Equal(1, steps);
	}
}
