using System;

/// <summary>
/// Marks a field whose prefab value the level overrides.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PreFabOverrideAttribute : Attribute
{
}
