/*
 * Checks four shared utilities on their own. The singleton TimerCenter is reset, given two
 * listeners and ticked by hand. A TestGame replays a scripted time reply to move the game clock.
 * Translator is loaded from a language file under Resources. ZIPUtil is fed a body packed with
 * ZLibStream.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The utility rules that every job rests on: the timer centre, the game clock, texts, zlib bodies.</summary>
public class CoreTests
{
	/// <summary>
	/// Records the timer centre's time on each callback; with fail set it throws after recording,
	/// to show a throwing listener keeps firing.
	/// </summary>
	class Listener : TimerListener
	{
		public readonly List<long> times = new List<long>();
		public bool fail;
		public void onTimer(TimerEvent e)
		{
			times.Add(TimerCenter.timerCenter.getTime());
			if (fail) throw new System.InvalidOperationException("listener failed");
		}
	}

	[Fact]
	public void timerCentreFiresEachEventWhenDueUntilItIsRemoved()
	{
		TimerCenter timers = TimerCenter.timerCenter;
		// Disposing first resets the shared singleton, so events left by other tests cannot add to
		// these counts.
		timers.Dispose();
		timers.init(0.02f);
		long start = timers.getTime();
		Listener every100 = new Listener(), failing = new Listener { fail = true };
		TimerEvent e100 = new TimerEvent(every100, "every100", 100);
		timers.addEvent(e100);
		timers.addEvent(new TimerEvent(failing, "failing", 20));
		for (int i = 0; i < 10; i++) timers.onTimer();
		// Ten ticks at 0.02 s move the clock 200 ms. The 100 ms event fires at +100 and +200, and
		// the 20 ms event fires on every tick despite throwing.
		Assert.Equal(new long[] { start + 100, start + 200 }, every100.times.ToArray());
		Assert.Equal(10, failing.times.Count);
		timers.removeEvent(e100);
		for (int i = 0; i < 10; i++) timers.onTimer();
		// After removal, ten more ticks add no calls.
		Assert.Equal(2, every100.times.Count);
		timers.Dispose();
	}

	[Fact]
	public void theTimeSyncSetsTheGameClockToTheServersTime()
	{
		long serverTime = 1900000000000L;
		using (TestGame game = new TestGame("reply 6 *\nlong " + serverTime)) {
			game.toCity();
			// The clock may have run on after the sync, so up to a minute past the server time is
			// accepted.
			Assert.InRange(TimeKit.getMillisTime() - serverTime, 0, 60000);
		}
	}

	[Fact]
	public void translatorShowsItsArgumentsAndAnswersUnknownKeysWithThemselves()
	{
		Translator.init(File.ReadAllBytes(Application.dataPath + "/Resources/Language/cn.txt"));
		Assert.Equal("Create build error,error 7: Farm, 3", Translator.trans("@create build error,error7", "Farm", 3));
		Assert.Equal("no such key", Translator.trans("no such key"));
	}

	[Fact]
	public void zipUtilInflatesAZlibBody()
	{
		byte[] text = Encoding.UTF8.GetBytes("a report body, a report body, a report body");
		MemoryStream packed = new MemoryStream();
		using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal)) z.Write(text, 0, text.Length);
		Assert.Equal(text, ZIPUtil.Decompress(packed.ToArray()));
	}
}
