// Usings shared by every file of the library (the files written with a file-scoped namespace
// and no using of their own rely on them).
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using MessagePack;
global using KReaBusinessLibraryV6.ConvertibleData;
global using KReaBusinessLibraryV6.DonneesInitiales;
global using KReaBusinessLibraryV6.Helpers;
global using KReaBusinessLibraryV6.Localization;
global using static KReaBusinessLibraryV6.DonneesInitiales.Structure3D;
