/*
 * Visual effects quality levels; Low is the zero default.
 */
namespace Aftermath.Graphics
{
  public enum VfxQualityType { Low, Hight }
}
