/*
 * Formats an assembly's version for display, defaulting to the entry assembly and then to the
 * executing one.
 */
using System;
using System.Reflection;

namespace KReaBusinessLibraryV6.Helpers;

public static class VersionHelper
{
    public static string GetDisplayVersion(Assembly asm = null)
    {
        // Par défaut : l’assembly d’exécution
        asm ??= Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();

        var v = asm.GetName().Version;
        return v.Revision != 0
            ? $"{v.Major}.{v.Minor}.{v.Build}.{v.Revision}"
            : $"{v.Major}.{v.Minor}.{v.Build}";
    }
}
