namespace LorvoFen.Ext
{
    public static class Ext
    {
    }
}
