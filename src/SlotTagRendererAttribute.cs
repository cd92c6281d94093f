using System;

/// <summary>
/// The tag a level editor draws on the slots holding the content class: its character, colours
/// and drawing priority.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SlotTagRendererAttribute : Attribute
{
    public SlotTagRendererAttribute(char tag, ConsoleColor foreground, ConsoleColor background, int priority)
    {
    }
}
