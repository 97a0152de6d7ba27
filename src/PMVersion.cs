/*
 * Exposes a development-build flag and release version string as compile-time constants.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
public class PMVersion
{
    public const bool IsDevelopment = false;

    public const string Version = "2.79.0";
}
