/*
 * Tests SessionStreamId's text form, parsing, equality and JSON handling, plus the fixed members
 * of ControlType. Each test builds ids from one known Guid and checks them against its expected
 * "ps-" text. String and span parsing are checked against the same inputs, so both paths must
 * agree on every case.
 */
using System.Text.Json;
using PribeVio.SDK.Ui.Internals;
using Xunit;

namespace PribeVio.SDK.Tests;

/// <summary>
/// Tests of SessionStreamId and ControlType.
/// </summary>
public class SessionStreamIdTests
{
    /// <summary>
    /// KnownText is "ps-" followed by the dashed form of Known, and WrongPrefix differs only in its
    /// prefix, so failing on it tests the prefix check alone.
    /// </summary>
    private const string KnownText = "ps-550e8400-e29b-41d4-a716-446655440000";
    private const string WrongPrefix = "xx-550e8400-e29b-41d4-a716-446655440000";
    private static readonly Guid Known = Guid.Parse("550e8400-e29b-41d4-a716-446655440000");

    [Fact]
    public void CreatesAndConverts()
    {
        var created = SessionStreamId.New();
        // Two calls to New must give different ids, so New cannot hand back a fixed value such as
        // Empty.
        Assert.NotEqual(created, SessionStreamId.New());
        Assert.StartsWith("ps-", created.ToString());
        Assert.Equal(Guid.Empty, (Guid)SessionStreamId.Empty);

        var id = SessionStreamId.From(Known);
        // These assignments use implicit conversions to Guid and to string, with no casts.
        Guid guid = id;
        string text = id;
        Assert.Equal(Known, guid);
        Assert.Equal(KnownText, id.ToString());
        Assert.Equal(KnownText, text);
    }

    [Fact]
    public void ParsesTextBack()
    {
        Assert.Equal(SessionStreamId.From(Known), SessionStreamId.Parse(KnownText));
        Assert.Equal(SessionStreamId.From(Known), SessionStreamId.Parse(KnownText.AsSpan()));
    }

    [Fact]
    public void ParseRejectsBadText()
    {
        Assert.Throws<FormatException>(() => SessionStreamId.Parse(WrongPrefix));
        Assert.Throws<FormatException>(() => SessionStreamId.Parse(WrongPrefix.AsSpan()));
        // "ps" is shorter than the prefix, and the span parser must still throw FormatException
        // for it.
        Assert.Throws<FormatException>(() => SessionStreamId.Parse("ps".AsSpan()));
        // A null string throws ArgumentNullException, while TryParse returns false for null.
        Assert.Throws<ArgumentNullException>(() => SessionStreamId.Parse((string)null!));
        Assert.Throws<FormatException>(() => SessionStreamId.Parse("ps-not-a-guid"));
    }

    /// <summary>
    /// The second row shows the undashed 32-digit Guid form is also accepted; the last row ends in
    /// a non-hex digit.
    /// </summary>
    [Theory]
    [InlineData(KnownText, true)]
    [InlineData("ps-550e8400e29b41d4a716446655440000", true)]
    [InlineData(null, false)]
    [InlineData("ps-550e8400", false)]
    [InlineData(WrongPrefix, false)]
    [InlineData("ps-550e8400-e29b-41d4-a716-44665544000z", false)]
    public void TryParseAcceptsOnlyIdText(string? text, bool expected)
    {
        Assert.Equal(expected, SessionStreamId.TryParse(text, null, out var fromString));
        // For the null row, AsSpan gives an empty span, so the span overload must fail as well.
        Assert.Equal(expected, SessionStreamId.TryParse(text.AsSpan(), null, out var fromSpan));
        // When parsing fails, the out value must be default.
        Assert.Equal(expected ? SessionStreamId.From(Known) : default, fromString);
        Assert.Equal(fromString, fromSpan);
    }

    [Fact]
    public void ComparesByGuid()
    {
        var id = SessionStreamId.From(Known);
        var same = SessionStreamId.From(Known);
        Assert.True(id == same);
        Assert.True(id.Equals(same));
        Assert.Equal(id.GetHashCode(), same.GetHashCode());
        Assert.True(id != SessionStreamId.New());
    }

    [Fact]
    public void RoundTripsAsJson()
    {
        var id = SessionStreamId.From(Known);
        Assert.Equal($"\"{KnownText}\"", JsonSerializer.Serialize(id));
        Assert.Equal(id, JsonSerializer.Deserialize<SessionStreamId>($"\"{KnownText}\""));

        var json = JsonSerializer.Serialize(new Holder(id));
        // Held as a property, the id still writes as a plain JSON string.
        Assert.Equal($"{{\"Id\":\"{KnownText}\"}}", json);
        Assert.Equal(id, JsonSerializer.Deserialize<Holder>(json)!.Id);
    }

    [Fact]
    public void ControlTypeKeepsNamesAndValues()
    {
        // Both the names and their values are fixed in order, so reordering or inserting members
        // fails this test.
        Assert.Equal(["IconButton", "ArrowGrid", "Label"], Enum.GetNames<ControlType>());
        Assert.Equal([0, 1, 2], Enum.GetValues<ControlType>().Select(type => (int)type));
    }

    /// <summary>
    /// An object holding an id as a property.
    /// </summary>
    public sealed record Holder(SessionStreamId Id);
}
