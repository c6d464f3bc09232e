using System.Text.Json;
using PribeVio.SDK;

// Tells for each argument whether it is a session stream id; with no argument, uses a new id.
if (args.Length == 0)
{
    var created = SessionStreamId.New();
    Console.WriteLine($"new id: {created}");
    ShowJson(created);
}

// With no arguments this loop does nothing, so only the new id is shown.
foreach (var arg in args)
{
    if (SessionStreamId.TryParse(arg, null, out var id))
    {
        Console.WriteLine($"{arg}: a session stream id, Guid {(Guid)id}");
        ShowJson(id);
    }
    else
    {
        Console.WriteLine($"{arg}: not a session stream id");
    }
}

static void ShowJson(SessionStreamId id)
{
    var json = JsonSerializer.Serialize(id);
    // Deserializing the written JSON must give back an equal id.
    Console.WriteLine($"  JSON: {json}, read back equal: {JsonSerializer.Deserialize<SessionStreamId>(json) == id}");
}
