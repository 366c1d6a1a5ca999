/*
 * Xunit tests that set LogixKeys, then check logix write and read calls against expected values:
 * round trips, "Name[i]" element addressing, a one-shot pulse, timer scaling, and failures that
 * throw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using DalveRo;
using Xunit;

namespace DalveRo.Tests;

// Una sola clase: xunit corre sus pruebas una tras otra, así que no compiten por LogixKeys
public class LogixTests
{
    readonly logix plc = new logix { Timeout = 1000 };

    /// <summary>
    /// xunit builds a new instance for each test, so this resets the keys every time and undoes the
    /// empty address set in the failure test.
    /// </summary>
    public LogixTests()
    {
        LogixKeys.__ip__ = "127.0.0.1";
        LogixKeys.__path__ = "1,0";
    }

    [Fact]
    public void WriteBinary_and_readBinary_from_the_named_element()
    {
        Assert.True(plc.WriteBinary("Valves", new[] { true, false, true }));

        Assert.Equal(new[] { true, false, true }, plc.readBinary("Valves"));
        // Reading from element 1 returns the rest of the three-element tag, which is false, true.
        Assert.Equal(new[] { false, true }, plc.readBinary("Valves[1]"));
    }

    [Fact]
    public void WriteSingleBinary_sets_one_element()
    {
        plc.WriteBinary("Doors", new[] { false, false, false });

        Assert.True(plc.WriteSingleBinary("Doors[1]", true));

        Assert.Equal(new[] { false, true, false }, plc.readBinary("Doors"));
    }

    [Fact]
    public void WriteOneShotBinary_holds_true_then_clears()
    {
        // The pulse runs on another task so the test can poll the tag while it is held true.
        Task<bool> pulse = Task.Run(() => plc.WriteOneShotBinary("Start"));

        // The test polls for up to 900 ms, and a read that throws InvalidOperationException counts
        // as not true yet.
        bool seenTrue = SpinWait.SpinUntil(() =>
        {
            try { return plc.readBinary("Start")[0]; }
            catch (InvalidOperationException) { return false; }
        }, 900);

        Assert.True(seenTrue);
        Assert.True(pulse.Result);
        // Once the pulse task has finished, the tag must read false.
        Assert.Equal(new[] { false }, plc.readBinary("Start"));
    }

    [Fact]
    public void readSingleInteger_reads_qty_elements_from_the_named_one()
    {
        plc.writeSingleInteger("Recipe[0]", 11);
        plc.writeSingleInteger("Recipe[1]", 22);
        plc.writeSingleInteger("Recipe[2]", 33);
        plc.writeSingleInteger("Recipe[3]", 44);

        // Two elements starting at element 1 are 22 and 33.
        Assert.Equal(new[] { 22, 33 }, plc.readSingleInteger("Recipe[1]", 2));
    }

    [Fact]
    public void writeSingleInteger_is_read_back_by_readSingleInteger()
    {
        Assert.True(plc.writeSingleInteger("Count", -123456));

        Assert.Equal(-123456, plc.readSingleInteger("Count"));

        // Sin fijar Timeout
        logix fresh = new logix();
        Assert.True(fresh.writeSingleInteger("Count", 7));
        Assert.Equal(7, fresh.readSingleInteger("Count"));
    }

    [Fact]
    public void readTimer_reports_whole_seconds()
    {
        plc.writeSingleInteger("Oven.PRE", 2500);
        plc.writeSingleInteger("Oven.ACC", 999);

        // 2500 is expected as 2 and 999 as 0, so partial seconds are dropped, and the cast value 2
        // is expected to give 0.
        Assert.Equal(2, plc.readTimer("Oven", logix.dataTimer.PRE));
        Assert.Equal(0, plc.readTimer("Oven", logix.dataTimer.ACC));
        Assert.Equal(0, plc.readTimer("Oven", (logix.dataTimer)2));
    }

    [Fact]
    public void Failures_reach_the_caller_as_exceptions()
    {
        // A tag never written, two elements read from a one-element tag, and an empty address are
        // each expected to throw.
        Assert.ThrowsAny<Exception>(() => plc.readSingleInteger("NeverWritten"));
        plc.writeSingleInteger("Short", 1);
        Assert.ThrowsAny<Exception>(() => plc.readSingleInteger("Short", 2));

        LogixKeys.__ip__ = "";
        Assert.ThrowsAny<Exception>(() => plc.writeSingleInteger("Count", 1));
    }
}
