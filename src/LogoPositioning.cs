/// <summary>
/// Names two logo layouts, Centered or Stretched, with Centered as default.
/// </summary>
public enum LogoPositioning
{
    Centered,
    Stretched
}
