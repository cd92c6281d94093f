using System;

/// <summary>
/// The tag a level editor draws on the slots holding the content class: its character, colours
/// and drawing priority.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class SlotTagRendererAttribute : Attribute
{
    public readonly char tag;
    public readonly ConsoleColor foreground;
    public readonly ConsoleColor background;
    public readonly int priority;

    public SlotTagRendererAttribute(char tag, ConsoleColor foreground, ConsoleColor background, int priority)
    {
        this.tag = tag;
        this.foreground = foreground;
        this.background = background;
        this.priority = priority;
    }
}
