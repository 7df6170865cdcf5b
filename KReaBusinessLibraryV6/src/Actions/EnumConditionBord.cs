namespace KReaBusinessLibraryV6.Actions
{
    /// <summary>
    /// Condition de bord d'un élément de structure 3D (dalle, poutre, bracon).
    /// </summary>
    public enum EnumConditionBord
    {
        Encastre
    }
}
