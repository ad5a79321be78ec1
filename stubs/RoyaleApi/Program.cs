// Stand-in for the deck-stats web service that the app reads its cards and popular decks from,
// which can't be reached from these machines. It answers from constants.json and decks.json.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

var app = WebApplication.Create(args);
var constants = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "constants.json"))).AsObject();
var decks = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "decks.json")))["decks"].AsArray();

// The requested keys of the constants, e.g. keys=cards.
app.MapGet("/constants", (string keys) =>
{
    var answer = new JsonObject();
    foreach (var key in (keys ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
        if (constants.TryGetPropertyValue(key, out var value))
            answer[key] = value.DeepClone();
    return Results.Text(answer.ToJsonString(), "application/json");
});

// The popular decks of the players and type asked for, ordered by use (sort=pop) or by win rate
// (sort=win), as the page that lists them.
app.MapGet("/decks/popular", (string players, string type, string sort, int? size) =>
{
    var chosen = decks.Where(deck => (players == null || (string)deck["players"] == players)
                                     && (type == null || type == "All" || (string)deck["type"] == type));
    chosen = sort == "win"
        ? chosen.OrderByDescending(deck => (double)deck["wins"] / (int)deck["uses"])
        : chosen.OrderByDescending(deck => (int)deck["uses"]);

    var page = new StringBuilder("<html><body><div id=\"decksContainer\">");
    page.Append("<div class=\"title\">Popular decks</div>");
    page.Append($"<div class=\"filters\">{WebUtility.HtmlEncode($"{players} {type} {sort}")}</div>");
    page.Append("<div class=\"columns\">Deck</div>");
    int rank = 0;
    foreach (var deck in chosen.Take(size ?? 20))
    {
        var cards = string.Join(",", deck["cards"].AsArray().Select(card => (string)card));
        page.Append($"<div class=\"deck\"><div class=\"info\"><div class=\"rank\">{++rank}</div>");
        page.Append($"<div class=\"name\">{WebUtility.HtmlEncode((string)deck["name"])}</div></div>");
        page.Append($"<div id=\"deck_{cards}\">{deck["uses"]} uses, {deck["wins"]} wins</div></div>");
    }
    page.Append("</div></body></html>");
    return Results.Content(page.ToString(), "text/html");
});

app.Run();
