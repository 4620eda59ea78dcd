/// <summary>
/// A value kept as raw bytes (RsSafeData).
/// </summary>
internal interface HeapValue<T>
{
    T Value { get; set; }
    byte[] Bytes { get; set; }
}
