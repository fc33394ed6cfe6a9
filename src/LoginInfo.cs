/*
 * Static login state, set by LoginManager.TryLogin on success.
 */
using UnityEngine;

public static class LoginInfo
{
    public static string uname;
    public static bool isLoggedIn = false;
}
