using Landero;

namespace Landero.Model.Phrase;

/// <summary>句の集合を基にした句の緩衝領域。</summary>
public class PhraseBuffer : PhraseCollection
{
    /// <summary>PhraseBuffer クラスの新しいインスタンスを初期化します。</summary>
    public PhraseBuffer()
    {
    }
}
