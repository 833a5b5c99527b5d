/*
 * Builds a tag-to-description map from the settings entries stored under a key, skipping any entry
 * that lacks a "tag" or a "description" attribute.
 */
using SymeBex.Interfaces;
using SymeBex.Settings.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace SymeBex.NorreTro.Models;

public class TagLoader : ILoader<Dictionary<string, string>, string>
{
    private readonly ISettingsService settings;

    public TagLoader(ISettingsService settings)
    {
        this.settings = settings;
    }

    public Dictionary<string, string> Load(string key)
    {
        // ToDictionary throws if two kept entries have the same tag value.
        return settings.LoadAll(key).Where(item => item.Attributes.ContainsKey("tag") && item.Attributes.ContainsKey("description"))
            .ToDictionary(item => item.Attributes["tag"], item => item.Attributes["description"]);
    }
}
