/*
 * Holds the version and bundle identifier sent to the banner server.
 */
using UnityEngine;

public static class CurrentBundle
{
    public static readonly string version = "1.55";
    public static readonly string identifier = "com.example.farmtown";
}
