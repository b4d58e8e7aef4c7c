/*
 * Defines an attribute that marks one class, method or property with a SecureLevel, along with the
 * enum of those levels.
 */
using System;

namespace Landero {
  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = false)]
  public sealed class セキュリティAttribute : Attribute {
    SecureLevel secureLevel;
    public セキュリティAttribute(SecureLevel level) { secureLevel = level; }
  }
  public enum SecureLevel {
    /// <summary>すべてのセキュリティを外します。</summary>
    Off,
    /// <summary>ファイル入出力以外の危険なことをできないように</summary>
    FileIO,
    /// <summary>システムコントロールされたくない時に</summary>
    SystemControl,
    /// <summary>外部入力禁止にします</summary>
    Extention,
    Network,
    /// <summary>ファイルの関連付けなど、ファイルを扱う操作（FileIO と同じ）。</summary>
    FileDialog = FileIO,
  }
}
