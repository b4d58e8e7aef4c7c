/*
 * Stores a progress host and walks a string by position, where each line-advance step consumes one
 * character or a CR LF pair.
 */
using Landero;

namespace App.Delegates {
internal class HostService : IIreHostService {
	internal IProgressHost ProgressHost;
}
internal class TextCursor {
	string src;
	int pos;
	internal TextCursor(string src,int startIndex){
		this.src = src;
		this.pos = startIndex;
	}
	internal bool AdvanceLine(){
		if(this.IsAtEnd){ return false; }
		// "\r\n", "\n" single, "\r" single
		if(src[pos]=='\r' && pos+1<src.Length && src[pos+1]=='\n'){ pos++; }
		pos++;
		return true;
	}
	/// <summary>
	/// An empty string counts as at end for any start index.
	/// </summary>
	internal bool IsAtEnd { get{ return pos>=src.Length || src.Length==0; } }
	internal char CurrentChar { get{ return src[pos]; } }
	internal bool IsLineBreak { get{ return src[pos]=='\n' || src[pos]=='\r'; } }
	internal int Position { get{ return pos; } }
}
}
