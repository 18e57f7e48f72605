/*
 * Bit flags, so several playlists can be combined and tested in one value.
 */
using System;

[Flags]
public enum MusicPlaylistType
{
    Menus = 1 << 0,
    TitleScreen = 1 << 1,
    SummaryScreen = 1 << 2,
    Obstacles = 1 << 3,
    Targets = 1 << 4,
    Asteroids = 1 << 5,
    Magnus = 1 << 6,
    Spacetopus = 1 << 7,
    NeoFlopicron = 1 << 8,
    Forsaken = 1 << 9
}
