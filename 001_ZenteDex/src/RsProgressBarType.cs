public enum RsProgressBarType
{
    Icon,
}
