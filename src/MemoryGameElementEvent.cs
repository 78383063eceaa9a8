/*
 * Mouse events whose target is the clicked MemoryGameElement, as doClick expects.
 */
using EduUtils.Events;

public class MemoryGameElementEvent : GenericMouseEvent<MemoryGameElement>
{
}
