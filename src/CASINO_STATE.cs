/*
 * Internal enum with two states: READY is 0 and SPIN is 1.
 */
using pumpkin.events;
using UnityEngine;
using pumpkin.display;

enum CASINO_STATE : int
{
    READY,
    SPIN
}
