/*
 * Restart kinds run from KICKOFF 0 to MATCHEND 6, and NUM (7) counts them.
 */
using UnityEngine;

public enum LANTEBEX_RESTART_ID {
    INVALID = -1,
    KICKOFF = 0,
    THROWIN,
    CORNERKICK,
    GOALKICK,
    FREEKICK,
    PENALTYKICK,
    MATCHEND,
    NUM,
}
