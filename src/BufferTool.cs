/// <summary>
/// Byte copying for the fixed-layout records.
/// </summary>
public class BufferTool
{
    public static void CopyMemory(byte[] dst, int dstOffset, byte[] src, int srcOffset, int length)
    {
        System.Array.Copy(src, srcOffset, dst, dstOffset, length);
    }
}
