/*
 * Parses declaration-related syntax from a ParseCursor token stream into phrase objects: bracketed
 * lists that become array or dictionary phrases, enumeration definitions, block phrases with their
 * own statement scope, variable and field declarations, and type references including array,
 * generic and plugin-resolved managed types. Each parser starts with the cursor on its opening
 * token and advances past what it consumes. Most failures are reported by returning error phrases
 * built from StringTable messages. Cloned cursors act as bookmarks, either to restore position
 * through CopyStateFrom or to mark where an error span starts. Tokens and sub-phrases gather in a
 * PhraseCollection that is handed to the final phrase's constructor, and resolved types are
 * registered in the current file's References.
 */
using System;
using System.Collections.Generic;
using System.Text;
using App.Delegates;
using Converters;
using KeywordRules;
using Landero.Model;
using Landero.Model.Phrase;
using Landero.Model.Statement;
using Landero.TypeModel;
using Resources;
using Rules;

namespace Landero.Parser
{
    partial class ScriptParser
    {
		/// <summary>
		/// Parses a bracketed list starting at the open bracket token. Items and separators
		/// accumulate in p1, and is_dictionary is raised by a condition phrase, an equality binary
		/// expression, a standalone equality operator, or a particle after a value. After the close
		/// bracket, p1 is split into keys and values for a dictionary phrase; otherwise it becomes
		/// an array phrase. Returns false for errors found while scanning or splitting. A missing
		/// close bracket still returns true, with an error phrase.
		/// </summary>
		private bool ParseBracketPhrase( ParseCursor buffer , out IPhrase phrase , IVariableStore args )
		{
			var left_paren = buffer.CurrentToken() as 括弧字句;
			PhraseCollection p1 = new PhraseCollection();

			bool is_dictionary = false;
			// sb marks the open bracket and is passed to every error helper as the start of the
			// failing span.
			var sb = buffer.Clone();
			buffer.TryAdvance();
			// Each pass reads one item and then what follows it. The loop leaves at a Chain-kind
			// token (the close bracket) or at the end of input.
			while( !buffer.IsEnd() )
			{
				//・キーはカンマで並べられて1つ以上。
				if( !CollectPhrases( buffer , p1 ) )
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_辞書定数句_list先頭でエラー() , StringTable.Get文字列_リスト内部でエラー() , args );
					return false;
				}
				if( buffer.IsTokenKind( NodeKind.Chain ) )
				{
					break;
				}

				// A nested open bracket is parsed recursively, and its result is added as a single
				// item.
				if( buffer.IsSecondaryKind( NodeKind.Chain ) )
				{
					IPhrase nested;
					ParseBracketPhrase( buffer , out nested , args );
					p1.Add( nested );
				}
				else if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
				{
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else
				{
					//・値の式を記述
					IPhrase case_phrase;
					if( !ParseNounPhrase( buffer , out case_phrase , args , true ) )
					{
						phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_辞書定数句_値の式でエラー() , StringTable.Get文字列_リスト内部でエラー() , args );
						return false;
					}
					if( case_phrase is 日本語条件句 ||
						( case_phrase is 二項演算式 bop && bop.OperatorPhrase.PhraseType == PhraseTypes.等価比較演算子字句 )
						)
					{
						//・日本語条件句もしくは等価比較演算子の二項演算式が登場したら辞書と確定する。
						is_dictionary = true;
					}
					p1.Add( case_phrase );
				}

				//・値の後
				if( !CollectPhrases( buffer , p1 ) )
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_辞書定数句_list値の後でエラー() , StringTable.Get文字列_リスト内部でエラー() , args );
					return false;
				}
				if( buffer.IsTokenKind( NodeKind.Chain ) )
				{
					break;
				}
				else if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
				{
					p1.Add( buffer.CurrentToken() );		// <,> が通った後はまわってキーを見る
					buffer.TryAdvance();
				}
				else if( buffer.IsPhraseType( PhraseTypes.句点字句 ) )
				{
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else if( buffer.IsToken< 等価比較演算子字句 >() )
				{
					is_dictionary = true;
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else if( ParseParticlePhrase( buffer , p1 ) || ConsumeOptionalPhrase( buffer , PhraseTypes.が助詞 , p1 ) )
				{
					is_dictionary = true;
				}
				else if( buffer.IsToken< ISymbolToken >() )	//値の後がシンボルで < , > でもなかった場合
				{
					// Any other symbol after a value is an error. Non-symbol tokens fall through,
					// so the next pass reads them as a new item.
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_辞書定数句_値の式で不正なトークン() , StringTable.Get文字列_句読点角カッコ() , args );
					return false;
				}
			}

			if( buffer.IsTokenKind( NodeKind.Chain ) )
			{
				var match_left_paren = buffer.CurrentToken() as 括弧字句;

				if( is_dictionary )
				{
					// Pairs keys with values. A condition phrase or binary expression supplies
					// both at once. Otherwise an item is a key when the counts are equal, or an
					// equality operator followed by its value when a key is waiting. Example:
					// items k1, =, v1 give key k1; then, with counts 1 and 0, the = branch takes
					// v1 and skips past it.
					var keylist = new List< IPhrase >();
					var valuelist = new PhraseCollection();
					var count = p1.Count;
					for( int i = 0 ; i < count ; i++ ){
						var itm = p1[ i ];
						if( PPhrase.IsWhiteSpaceNewLine( itm ) ) continue;
						if( itm is 日本語条件句 )
						{
							var jpcond = itm as 日本語条件句;
							keylist.Add( jpcond.左辺 );
							valuelist.Add( jpcond.右辺 );
						}
						else if( itm is 二項演算式 bin_op )
						{
							var left = bin_op.LeftPhrase;
							var right = bin_op.RightPhrase;
							keylist.Add( left );
							valuelist.Add( right );
						}
						else if( keylist.Count == valuelist.Count )
						{
							var k = p1[ i ];
							if( k.PhraseType == PhraseTypes.カンマ字句 || k.PhraseType == PhraseTypes.句点字句 )
							{
								continue; //カンマと句点の場合は無視
							}
							else
							{
								if( ( k is 連結文字列句 || k is 文字列定数句 ) )
								{
									keylist.Add( k );
								}
								else if( k is DoubleQuotedPhrase )
								{
									var dpqp = k as DoubleQuotedPhrase;
									// A quoted key stores its inner phrase, not the quote wrapper.
									keylist.Add( dpqp.ActualPhrase );
								}
								else if( k is 数値字句 )
								{
									keylist.Add( k );
								}
								else
								{
									// Keys that are not strings, quoted text or numbers are
									// replaced in p1 by a name phrase with the same text and
									// range, so p1 and keylist hold the same object.
									p1[ i ] = new 名前句( k.Text , k.Range );
									keylist.Add( p1[ i ] );
								}
							}
						}
						else
						{
							if( p1[ i ] is 等価比較演算子字句 || TestIfOfStatement( buffer ) || buffer.IsToken< SymbolOperatorToken >() )
							{
								// The value is the next item of p1, and the index jumps past it so
								// it is not read again as a key.
								if( p1.Count > i + 1 )
								{
									valuelist.Add( p1[ i += 1 ] );
									continue;
								}
							}

							phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_辞書定数句_値の位置でエラー() , StringTable.Get文字列_この記法はサポートされていません() , args );
							return false;
						}
					}

					// The brackets are added only now, so the key/value walk above never sees
					// them.
					p1.Insert( 0 , left_paren );
					p1.Add( match_left_paren );

					phrase = new 辞書定数句( keylist.ToArray() , valuelist.ToArray() , p1.ToArray() );
				}
				else
				{
					phrase = new 配列句( left_paren , p1.ToArray() , match_left_paren );
				}

				buffer.TryAdvance();
			}
			else
			{
				//・右括弧で閉じられていない場合
				p1.Insert( 0 , left_paren );
				// Without a close bracket, the collected items become one parse error phrase whose
				// message depends on whether the list had turned into a dictionary.
				phrase = CreateParseErrorPhrase( StringTable.Get文字列_辞書定数句_閉じ括弧がありません() , ( is_dictionary ? StringTable.Get文字列_辞書定数句_右角括弧でエラー() : StringTable.Get文字列_右括弧でエラー() ) + ParseErrorPhrase.TrackerString , args , p1.ToArray() );
				buffer.TryAdvance();
			}

			return true;
		}

		/// <summary>
		/// Tries to read an enumeration definition after namePhrase, with the cursor on the token
		/// between the name and the open bracket. That token is consumed before the check, and when
		/// no open bracket follows, false and a null phrase are returned. Once the bracket is seen,
		/// true is returned, with an error phrase on failure. Keys may be strings, quoted text,
		/// numbers or names. When is_dictionary is set, values follow an equality operator or
		/// particle. With declarePhrase set, the resulting type is added to the current file's
		/// Types.
		/// </summary>
		private bool 列挙体定義句_かどうか調べる( ParseCursor buffer , IPhrase namePhrase , IVariableStore args , out IPhrase phrase , bool declarePhrase )
		{
			string identName = namePhrase.ActualText;
			var p1 = CreatePhraseCollection( namePhrase );
			p1.Add( buffer.CurrentToken() );
			buffer.TryAdvance();

			if( !buffer.IsSecondaryKind( NodeKind.Chain ) )
			{
				phrase = null;
				return false;
			}

			var match_left_paren = buffer.CurrentToken() as 括弧字句;
			p1.Add( match_left_paren );

			var is_dictionary = false;
			var sb = buffer.Clone();
			buffer.TryAdvance();
			while( !buffer.IsEnd() )
			{
				//・キーはカンマで並べられて1つ以上。
				if( !CollectPhrases( buffer , p1 ) )
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_列挙体定義kp_list先頭でエラー() , StringTable.Get文字列_リスト内部でエラー() , args );
					return true;
				}
				if( buffer.IsTokenKind( NodeKind.Chain ) )
				{
					break;
				}

				// When IsSecondaryKind reports Unknown, a quoted block is parsed and added as one
				// item.
				if( buffer.IsSecondaryKind( NodeKind.Unknown ) )
				{
					IPhrase quoted;
					ParseQuotedBlock( buffer , out quoted , args );
					p1.Add( quoted );
				}
				else if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
				{
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else
				{
					IdentName modelName;
					// An identifier becomes an enum member name phrase. Anything else is parsed as
					// an expression, and leftover keys are reported through AddErrorPhrase.
					if( this.TryParseIdentName( buffer , out modelName , ParamKind.BodyAlt , Array.Empty<Keywords>() ) )
					{
						列挙体名字句 pp = new 列挙体名字句( modelName.Name , null );
						pp.Range = modelName.Range;
						p1.Add( pp );
					}
					else
					{
						//・値の式を記述
						var p2 = this.NewPhraseCollection();
						var keys = this.NewPhraseStack();
						IPhrase value_phrase;
						if( this.ParseExpression( buffer , out value_phrase , keys , args , true , false , true ) )
						{
							if( keys.Count > 0 )
							{
								AddErrorPhrase( p2 , keys , args );
							}
							p2.Add( value_phrase );
						}

						// Tokens the expression left behind are gathered up to a separator,
						// bracket, operator, whitespace, line break or end, so they stay inside
						// this item instead of breaking the next pass.
						while( !buffer.IsTokenKind( NodeKind.Chain ) &&
							!buffer.IsPhraseType( PhraseTypes.カンマ字句 ) &&
							!buffer.IsToken< 等価比較演算子字句 >() &&
							!TestIfOfStatement( buffer ) &&
							!buffer.IsToken< SymbolOperatorToken >() &&
							!buffer.IsWhiteSpace() &&
							!buffer.IsLineBreak() &&
							!buffer.IsEnd() )
						{
							p2.Add( buffer.CurrentToken() );
							buffer.TryAdvance();
						}
						p1.Add( p2.GetCombinedPhrase() );
					}
				}

				//・値の後
				if( !CollectPhrases( buffer , p1 ) )
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_列挙体定義kp_list値の後でエラー() , StringTable.Get文字列_リスト内部でエラー() , args );
					return true;
				}
				if( buffer.IsTokenKind( NodeKind.Chain ) )
				{
					break;
				}
				else if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
				{
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else if( buffer.IsToken< 等価比較演算子字句 >() )
				{
					is_dictionary = true;
					p1.Add( buffer.CurrentToken() );
					buffer.TryAdvance();
				}
				else if( ParseParticlePhrase( buffer , p1 ) || ConsumeOptionalPhrase( buffer , PhraseTypes.が助詞 , p1 ) )
				{
					is_dictionary = true;
				}
				else if( buffer.IsToken< ISymbolToken >() )	//値の後がシンボルで < , > でもなかった場合
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_列挙体定義kp_値の式で不正なトークン() , StringTable.Get文字列_句読点角カッコ() , args );
					return true;
				}
			}

			if( buffer.IsTokenKind( NodeKind.Chain ) )
			{
				var match_right_paren = buffer.CurrentToken() as 括弧字句;
				var keylist = new List< IPhrase >();
				var valuelist = new PhraseCollection();

				//左括弧の次から調べる
				int count = p1.Count;
				// p1 begins with the name, the token after it and the open bracket. The scan
				// starts just past the open bracket, which is found by reference.
				int co = 0;
				for( ; co < count ; co++ )
				{
					if( ReferenceEquals( p1[ co ] , match_left_paren ) )
					{
						co++;
						break;
					}
				}

				for( ; co < count ; co++ )
				{
					var itm = p1[ co ];
					if( PPhrase.IsWhiteSpaceNewLine( itm ) ) continue;
					// When is_dictionary is false, every non-comma item is a key and valuelist
					// stays empty. Otherwise keys and values alternate as in ParseBracketPhrase. A
					// binary expression in key position is rejected here.
					if( !is_dictionary || keylist.Count == valuelist.Count )
					{
						if( itm.PhraseType == PhraseTypes.カンマ字句 ) continue;

						if( itm is 連結文字列句 || itm is 文字列定数句 )
						{
							keylist.Add( itm );
						}
						else if( itm is DoubleQuotedPhrase )
						{
							var dpqp = itm as DoubleQuotedPhrase;
							keylist.Add( dpqp.ActualPhrase );
						}
						else if( itm is 数値字句 )
						{
							keylist.Add( itm );
						}
						else if( itm is 二項演算式 )
						{
							phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_列挙体定義kp_キー値が二項演算式() , StringTable.Get文字列_この記法は使用できません() + ParseErrorPhrase.TrackerString , args );
							return true;
						}
						else
						{
							p1[ co ] = new 名前句( itm.Text , itm.Range );
							keylist.Add( p1[ co ] );
						}
					}
					else
					{
						if( itm is 等価比較演算子字句 || TestIfOfStatement( buffer ) || buffer.IsToken< SymbolOperatorToken >() )
						{
							if( p1.Count > co + 1 )
							{
								valuelist.Add( p1[ co += 1 ] );
								continue;
							}
						}

						phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_列挙体定義kp_値の位置でエラー() , StringTable.Get文字列_この記法はサポートされていません() , args );
						return true;
					}
				}

				// The open bracket is already in p1, so only the close bracket is appended.
				p1.Add( match_right_paren );

				var enumDefinition = new 列挙体定義文(
					identName ,
					keylist.ToArray() , valuelist.ToArray() , p1.ToArray()
					);

				phrase = enumDefinition;

				if( declarePhrase )
				{
					var et = new 列挙型定義( enumDefinition );
					// The enumeration is registered in the file's type table only when the caller
					// asks for a declaration.
					args.CurrentFile().Types.AddOrReplace( et );
				}
				buffer.TryAdvance();
			}
			else
			{
				// A missing close bracket yields an error phrase over everything collected, and
				// true is still returned.
				phrase = CreateParseErrorPhrase( StringTable.Get文字列_列挙体定義kp_閉じ括弧がありません() , ( is_dictionary ? StringTable.Get文字列_辞書定数句_右角括弧でエラー() : StringTable.Get文字列_右括弧でエラー() ) + ParseErrorPhrase.TrackerString , args , p1.ToArray() );
				buffer.TryAdvance();
			}

			return true;
		}

		/// <summary>
		/// Consumes a token of particleType into p3, along with any following trivia and one
		/// optional comma. Returns false and consumes nothing for any other token. Returns true
		/// even when the cursor cannot advance past the particle.
		/// </summary>
		private bool ConsumeOptionalPhrase( ParseCursor buffer , PhraseTypes particleType , PhraseCollection p3 )
		{
			if( buffer.IsPhraseType( particleType ) == false ) return false;

			p3.Add( buffer.CurrentToken() );
			if( !buffer.TryAdvance() ) return true;

			CollectLeadingTrivia( buffer , p3 );
			if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
			{
				p3.Add( buffer.CurrentToken() );
				buffer.TryAdvance();
			}

			return true;
		}

		/// <summary>
		/// Treats the は助詞 keyword as a particle only when it is followed by commas, a symbol, a
		/// number, a 真値字句, バツ字句 or 無字句 phrase, or whitespace. The lookahead runs on clone x, and
		/// buffer moves only on success. The keyword, its trivia and any commas are merged into one
		/// KeywordToken whose text comes from PPhrase.ToString.
		/// </summary>
		private bool ParseParticlePhrase( ParseCursor buffer , PhraseCollection p3 )
		{
			if( buffer.IsKeyword( Keywords.は助詞 ) == false ) return false;

			var x = buffer.Clone();
			var phrase = CreatePhraseCollection( x.CurrentToken() );
			if( !x.TryAdvance() ) return false;

			// Whitespace is noted before CollectLeadingTrivia consumes it, because afterwards the
			// cursor is already past it.
			bool is_white_space = false;
			if( x.IsWhiteSpace() ) is_white_space = true;

			CollectLeadingTrivia( x , phrase );
			if( x.IsPhraseType( PhraseTypes.カンマ字句 ) )
			{
				do
				{
					phrase.Add( x.CurrentToken() );
					x.TryAdvance();
				}while( x.IsPhraseType( PhraseTypes.カンマ字句 ) );
			}
			else if(
				! x.IsToken< ISymbolToken >() &&
				! IsTokenOfType< 数値字句 >( x ) &&
				! MatchesPhraseType( x , PhraseTypes.真値字句 ) && ! MatchesPhraseType( x , PhraseTypes.バツ字句 ) && ! MatchesPhraseType( x , PhraseTypes.無字句 ) &&
				! is_white_space
			)
			{
				return false;
			}
			p3.Add( new KeywordToken( PPhrase.ToString( phrase ) , Keywords.は助詞 ) );
			buffer.CopyStateFrom( x );

			return true;
		}

		/// <summary>
		/// True when a 変数字句 is immediately followed by a 助数詞字句 and then by a 助詞字句 or 名詞手順名字句. The
		/// check runs on a clone, so buffer does not move.
		/// </summary>
		private bool LooksLikeCountedVariable( ParseCursor buffer )
		{
			if( !buffer.IsToken< 変数字句 >() )
			{
				return false;
			}

			var q = buffer.Clone();
			if( !q.TryAdvance() )
			{
				return false;
			}
			if( !q.IsToken< 助数詞字句 >() )
			{
				return false;
			}
			if( !q.TryAdvance() )
			{
				return false;
			}
			if( q.IsToken< 助詞字句 >() )
			{
				return true;
			}
			if( q.IsToken< 名詞手順名字句 >() )
			{
				return true;
			}
			return false;
		}

		PhraseCollection CreatePhraseCollection( params IPhrase[] phrases )
		{
			return new PhraseCollection( phrases );
		}

		/// <summary>
		/// Inserting each element at index 0 stores the keys in the reverse of the stack's
		/// enumeration order.
		/// </summary>
		PhraseCollection ReversePhraseStack( PhraseStack keys )
		{
			var p2 = new PhraseCollection( keys.Count );
			foreach( var k in keys )
			{
				p2.Insert( 0 , k );
			}

			return p2;
		}

		PhraseCollection NewPhraseCollection()
		{
			return new PhraseCollection();
		}

		PhraseStack NewPhraseStack()
		{
			return new PhraseStack();
		}

		PhraseStack CreatePhraseStack( IPhrase phrase )
		{
			var ex = new PhraseStack();
			ex.Push( phrase );
			return ex;
		}

		/// <summary>
		/// Parses a block from its opening token to a Colon-kind closing token. The statements are
		/// parsed in a new StatementScope over args, whose inner variables are numbered and then
		/// undeclared before the close is checked. Error paths return true with an error phrase. On
		/// success a ブロック句 is built, and its type's verbs are added to the current file's
		/// references.
		/// </summary>
		private bool ParseBlockPhrase( ParseCursor buffer , out IPhrase phrase , IVariableStore args )
		{
			var b = buffer.Clone();
			var dec_phrase = buffer.CurrentToken();

			buffer.TryAdvance();

			if( buffer.IsEnd() )
			{
				// An opening token at the end of input yields an error phrase spanning from b.
				phrase = CreateErrorPhrase( buffer , b , StringTable.Get文字列_ブロック句_内容がありません() , StringTable.Get文字列_ブロック句_閉じがありません() + ParseErrorPhrase.BlockTrackerString , args );
				return true;
			}

			var p = new StatementScope( args );
			p.Phrase = null;

			var block = new StatementCollection();
			TryParseStatements( block , buffer , p );

			p.NumberInnerVariables();
			p.UndeclareInner();

			if( buffer.IsTokenKind( NodeKind.Colon ) == false )
			{
				// This error phrase is built with the inner scope p, not args.
				phrase = CreateErrorPhrase( buffer , b , StringTable.Get文字列_ブロック句_つくがありません() , StringTable.Get文字列_ブロック句_閉じがありません() + ParseErrorPhrase.BlockTrackerString , p );
				return true;
			}
			var ni_taisaku = buffer.CurrentToken();

			buffer.TryAdvance();

			var block_phrase = new ブロック句( block , dec_phrase , ni_taisaku , p.innerVariables );
			block_phrase.SetProgramString( buffer.Source );
			phrase = block_phrase;

			var t = block_phrase.GetPType();
			p.CurrentFile().References.AddVerbs( t );

			return true;
		}

		/// <summary>
		/// Reads a field declaration after its keyword: a name, an optional colon and type
		/// reference, then the OpenBracket-kind terminator. The field definition receives the
		/// parsed type. Each failed step returns at once, leaving the cursor where that step
		/// stopped.
		/// </summary>
		private void ParseFieldDeclaration( ParseCursor buffer , IVariableStore args )
		{
			buffer.TryAdvance();

			SkipTrivia( buffer );
			IdentName identName;
			if( this.TryParseIdentName( buffer , out identName , ParamKind.BodyAlt , Array.Empty<Keywords>() ) == false )
			{
				return;
			}

			var varPlugin = new フィールド変数定義(
				identName.Name ,
				null ,
				AccessModifiers.None ,
				FieldAccessTypes.ReadAndWrite ,
				null
			);
			new 変数字句( varPlugin , identName.Text , identName.Range );
			SkipTrivia( buffer );

			if( buffer.IsPhraseType( PhraseTypes.コロン字句 ) )
			{
				buffer.TryAdvance();
				SkipTrivia( buffer );

				IPTypeToken type;
				if( !this.ParseTypeReference( buffer , args , true , out type ) )
				{
					return;
				}
				varPlugin.SetPType( type.LanderoType );
			}

			SkipTrivia( buffer );
			if( buffer.IsTokenKind( NodeKind.OpenBracket ) == false )
			{
				return;
			}
			buffer.TryAdvance();
		}

		/// <summary>
		/// Parses keyword, name, optional colon and type, and the OpenBracket-kind terminator into
		/// a 変数宣言句. With local set, a new PLocalVariable is made. In a ConstructScope2, an existing
		/// variable from TryGetVariable3 is reused. Otherwise CreateVariable is called. Every path
		/// returns true, and errors are carried in phrase.
		/// </summary>
		private bool ParseVariableDeclaration( ParseCursor buffer , out IPhrase phrase , IVariableStore args , bool local )
		{
			var sb = buffer.Clone();
			var p = CreatePhraseCollection( buffer.CurrentToken() );
			buffer.TryAdvance();

			CollectLeadingTrivia( buffer , p );

			IdentName identName;
			if(
				! this.TryParseIdentName( buffer , out identName , ParamKind.BodyAlt , Array.Empty<Keywords>() )
			)
			{
				phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_変数宣言_変数名エラー() , StringTable.Get文字列_変数宣言で変数名ではありません() , args );
				return true;
			}

			PVariable variable;
			if( local )
			{
				variable = new PLocalVariable( identName.Name , null , null );
			}
			else if( args is ConstructScope2 )
			{
				if( !args.TryGetVariable3( identName.Name , out variable ) )
				{
					variable = args.CreateVariable( identName.Name , null , true );
				}
			}
			else
			{
				variable = args.CreateVariable( identName.Name , null , true );
			}

			var varPhrase = new 変数字句( variable , identName.Text , identName.Range );
			// A null variable means CreateVariable returned nothing. If the name already resolves,
			// a duplicate-declaration error phrase wrapping varPhrase goes into p, and the found
			// variable continues into the type step.
			if( variable != null )
			{
				p.Add( varPhrase );
			}
			else if( args.TryGetVariable3( identName.Name , out variable ) )
			{
				p.Add( CreateParseErrorPhrase( StringTable.Get文字列_変数宣言_重複エラー() , StringTable.Get文字列_変数() + identName.Name + StringTable.Get文字列_は既に宣言されています() , args , new IPhrase[] { varPhrase } ) );
			}

			CollectLeadingTrivia( buffer , p );

			IPTypeToken type = null;
			if( buffer.IsPhraseType( PhraseTypes.コロン字句 ) )
			{
				p.Add( buffer.CurrentToken() );
				buffer.TryAdvance();
				CollectLeadingTrivia( buffer , p );

				if( ! this.ParseTypeReference( buffer , args , true , out type ) )
				{
					phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_変数宣言_型エラー() , StringTable.Get文字列_変数宣言で型を所望しているのに型を取得できませんでした() , args );
					return true;
				}

				p.Add( type );

				variable.SetPType( type.LanderoType );
			}

			CollectLeadingTrivia( buffer , p );

			if( buffer.IsTokenKind( NodeKind.OpenBracket ) == false )
			{
				phrase = CreateErrorPhraseUntilBoundary( buffer , sb , StringTable.Get文字列_変数宣言_終点エラー() , StringTable.Get文字列_変数宣言の終点がありません() , args );
				return true;
			}

			p.Add( buffer.CurrentToken() );
			buffer.TryAdvance();

			phrase = new 変数宣言句( variable , p.ToArray() );

			return true;
		}

		/// <summary>
		/// Expects the token after the keyword to be an already-resolved 変数字句, optionally followed
		/// by a colon and a single 種類字句 token rather than a full type reference, then the
		/// OpenBracket-kind terminator. On success a DeclareFieldStatement is added to sc. On false
		/// the cursor is not restored.
		/// </summary>
		private bool ParseDeclareFieldStatement( ParseCursor buffer , CodeElementCollection sc , IVariableStore args )
		{
			var p = NewPhraseCollection();
			p.Add( buffer.CurrentToken() );
			buffer.TryAdvance();

			CollectLeadingTrivia( buffer , p );

			if( !buffer.IsToken< 変数字句 >() )
			{
				return false;
			}

			var varPhrase = buffer.CurrentToken() as 変数字句;

			var v = varPhrase.Variable;

			p.Add( varPhrase );
			buffer.TryAdvance();

			CollectLeadingTrivia( buffer , p );

			IPTypeToken type = null;
			if( buffer.IsPhraseType( PhraseTypes.コロン字句 ) )
			{
				p.Add( buffer.CurrentToken() );
				buffer.TryAdvance();

				CollectLeadingTrivia( buffer , p );

				type = buffer.CurrentToken() as 種類字句;
				if( type == null )
				{
					return false;
				}
				// The type is applied to the variable before the terminator check, so it stays set
				// even if false is returned afterwards.
				v.SetPType( type.LanderoType );
				p.Add( type );
				buffer.TryAdvance();

				CollectLeadingTrivia( buffer , p );
			}

			if( ! buffer.IsTokenKind( NodeKind.OpenBracket ) )
			{
				return false;
			}

			p.Add( buffer.CurrentToken() );
			buffer.TryAdvance();

			var ss = new DeclareFieldStatement( v , null , p.ToArray() , false );
			sc.Add( ss );

			return true;
		}

		/// <summary>
		/// Returns true with a null typeToken when a bracketed or quoted type failed and the cursor
		/// was restored. Returns false when no type is found or a type was started but could not be
		/// completed.
		/// </summary>
		private bool ParseTypeReference( ParseCursor buffer , IVariableStore args , bool forceToFind , out IPTypeToken typeToken )
		{
			// bm is the restore point. Without forceToFind, a cursor that is not at a type
			// boundary ends the attempt at once.
			var bm = buffer.Clone();
			if( ! forceToFind && ! this.IsITokenBoundary< IPTypeToken >( bm ) )
			{
				typeToken = null;
				return false;
			}

			if( ! ParseSingleTypeToken( buffer , args , forceToFind , out typeToken ) )
			{
				if( typeToken == null )
				{
					buffer.CopyStateFrom( bm );
				}
				return true;
			}
			// A success with no token, such as an identifier not accepted or forceToFind off,
			// restores the cursor and reports no type.
			if( typeToken == null )
			{
				buffer.CopyStateFrom( bm );
				return false;
			}

			// bm moves to just after the first type, so later failures rewind only that far.
			bm.CopyStateFrom( buffer );

			List<PType> refTypes = new List<PType>();	//複数型が取得できた際、それを参照型登録するために利用する
			var phbuff = new PhraseBuffer();

			phbuff.Add( typeToken );
			refTypes.Add( typeToken.LanderoType );

			// Each ParticleMarker2 token adds another type, and every type parsed collects in
			// refTypes. Example: A, marker, B leaves two entries, so a later suffix word is looked
			// up by FindGenericType with arity 2.
			while( buffer.IsToken< ParticleMarker2 >() )
			{
				phbuff.Add( buffer.CurrentToken() );
				buffer.TryAdvance();

				if( ! ParseSingleTypeToken( buffer , args , forceToFind , out typeToken ) )
				{
					buffer.CopyStateFrom( bm );
					return false;
				}

				phbuff.Add( typeToken );

				refTypes.Add( typeToken.LanderoType );
			}

			//連体詞で始まる派生型の処理
			while( buffer.IsToken< 連体詞の字句 >() )
			{
				phbuff.Add( buffer.CurrentToken() );

				if( ! buffer.TryAdvance() )
				{
					return false;
				}

				// t is the element type for any array built below.
				var t = typeToken.LanderoType;
				buffer.ConsumeToken< 種類字句 >();
				var is_fixed_array = TryConsumeKeywordToken( buffer , Keywords.固定長配列 );
				var is_multi_array = TryConsumeKeywordToken( buffer , Keywords.多次元配列 );
				TryConsumeKeywordToken( buffer , Keywords.可変長配列 );
				var is_abstract_array = TryConsumeKeywordToken( buffer , Keywords.配列形 );
				var is_array = TryConsumeKeywordToken( buffer , Keywords.配列 );
				var is_net_type = IsKeywordBoundary( buffer , Keywords.ネット型 );

				if( is_array | is_fixed_array | is_multi_array | is_abstract_array | is_net_type )
				{
					phbuff.Add( buffer.CurrentToken() );

					string native_type_name = phbuff.ToString();

					PTypeArray.ArrayKind kind;
					PTypeArray ptypeArray;

					if( is_net_type )
					{
						typeToken = new ネット型名句( phbuff.ToArray() );
						// The last five characters of the collected text are dropped and the rest
						// is trimmed to get the name looked up in plugins. If the lookup finds
						// nothing, t stays as the pending type.
						var namespace_string = native_type_name.Substring( 0 , native_type_name.Length - 5 ).Trim();
						var type = args.Plugins().FindType( namespace_string );
						if( type != null )
						{
							t = PTypeManaged.GetInstance( type );
						}
						typeToken.SetPendingType( t );
					}
					else
					{
						typeToken = null;
					}

					if( buffer.TryAdvance() == false )
					{
						return false;
					}

					// The kind is chosen by precedence: fixed, then multi, then abstract. Plain
					// and variable-length array keywords fall to Flex.
					if( is_fixed_array )
					{
						kind = PTypeArray.ArrayKind.Fixed;
					}
					else if( is_multi_array )
					{
						kind = PTypeArray.ArrayKind.Multi;
					}
					else if( is_abstract_array )
					{
						kind = PTypeArray.ArrayKind.Abstract;
					}
					else
					{
						kind = PTypeArray.ArrayKind.Flex;
					}

					ptypeArray = null;

					// A bracket group after the keyword gives explicit dimensions and overrides
					// the keyword's kind. Comma-separated expressions give Multi, with a カンマ列挙句 as
					// rank; a single expression gives Fixed. Example: a group holding 3 gives
					// Fixed; one holding 3, 4 gives Multi.
					if( buffer.IsSecondaryKind( NodeKind.Group ) )
					{
						var left_paren = buffer.CurrentToken() as 括弧字句;
						if( !buffer.TryAdvance() )
						{
							return false;
						}

						var ps = this.NewPhraseCollection();
						var bookmark = buffer.Clone();
						bool has_comma = false;
						while( !IsStatementEnd( buffer ) )
						{
							// bookmark marks each element's start, so an error after a comma can
							// be reported from there up to the next comma.
							bookmark.CopyStateFrom( buffer );
							var kys = new PhraseStack();
							IPhrase comparing_phrase;
							if( ParseExpression( buffer , out comparing_phrase , kys , args , true , false , false ) )
							{
								ps.Add( comparing_phrase );
								if( buffer.IsPhraseType( PhraseTypes.カンマ字句 ) )
								{
									ps.Add( buffer.CurrentToken() );
									buffer.TryAdvance();

									if( CollectPhrases( buffer , ps ) == false )
									{
										AddErrorPhraseUntilType( buffer , bookmark , ps , args , null , null , PhraseTypes.カンマ字句 , false );
									}

									has_comma = true;
								}
								else if( buffer.IsTokenKind( NodeKind.Group ) )
								{
									break;
								}
							}
						}

						if( buffer.IsTokenKind( NodeKind.Group ) == false )
						{
							return false;
						}
						var right_paren = buffer.CurrentToken() as 括弧字句;
						if( buffer.TryAdvance() == false )
						{
							return false;
						}

						IPhrase rank_of_array;
						if( has_comma )
						{
							rank_of_array = new カンマ列挙句( ps.ToArray() );
							kind = PTypeArray.ArrayKind.Multi;
						}
						else
						{
							rank_of_array = ps.GetCombinedPhrase();
							kind = PTypeArray.ArrayKind.Fixed;
						}

						ptypeArray = PTypeArray.GetArray( t , kind );

						var set = new 種類字句( native_type_name , phbuff.GetRange() , ptypeArray );
						var setps = new PhraseCollection();
						setps.Add( set );
						setps.Add( left_paren );
						setps.Add( rank_of_array );
						setps.Add( right_paren );

						typeToken = new ParameteredTypePhrase( set , rank_of_array , setps.ToArray() );
					}
					else if( typeToken == null )
					{
						// Without a group, and unless the net type set a token, a plain 種類字句
						// carries the array type.
						ptypeArray = PTypeArray.GetArray( t , kind );
						typeToken = new 種類字句( native_type_name , phbuff.GetRange() , ptypeArray );
					}

					// refTypes now holds only the derived type, so a following generic suffix
					// takes it as its single argument.
					refTypes.Clear();
					refTypes.Add( ptypeArray );

					if( ptypeArray != null )
					{
						args.CurrentFile().References.Add( ptypeArray );
					}
				}
				else
				{
					// Other suffix words are tried as generic names whose parameter count equals
					// refTypes.Count. The instance is created through the namespace of 配列形's
					// declared type and registered with AddVerbs.
					var gnet_type = args.CurrentFile().References.FindGenericType( buffer.CurrentToken().Text , refTypes.Count );
					if( gnet_type != null )
					{
						phbuff.Add( buffer.CurrentToken() );
						string generic_type_name = phbuff.ToString();
						var explicit_generic_type = ( ( PNamespacePlugin )Landero.CoreLibrary.配列形.DeclaredType.Namespace ).CreateGenericType( gnet_type , refTypes );
						args.CurrentFile().References.AddVerbs( explicit_generic_type );

						typeToken = new 種類字句( generic_type_name , phbuff.GetRange() , explicit_generic_type );
						phbuff.Add( typeToken );
						if( buffer.TryAdvance() == false )
						{
							return false;
						}
						refTypes.Clear();
						refTypes.Add( explicit_generic_type );
					}
					else
					{
						// An unknown suffix rewinds the cursor to bm and returns true with
						// typeToken as it stands.
						buffer.CopyStateFrom( bm );
						return true;
					}
				}
			}

			// Success requires the cursor to rest on a terminator, statement end, type
			// continuation or particle, or else a type token in hand. Otherwise the attempt is
			// undone.
			if( buffer.IsTokenKind( NodeKind.OpenBracket ) || IsStatementEnd( buffer ) || IsTypeContinuation( buffer ) || buffer.IsToken< 助詞字句 >() )
			{
				return true;
			}

			if( typeToken != null )
			{
				return true;
			}

			buffer.CopyStateFrom( bm );
			typeToken = null;
			return false;
		}

		/// <summary>
		/// Reads one type in one of four forms: a bracket group around a nested type reference, a
		/// double-quoted name resolved through plugins, a 種類字句 token, or, with forceToFind, a
		/// dotted identifier passed to ResolveTypeToken. True with a null token means no type here.
		/// The meaning of false depends on the branch.
		/// </summary>
		private bool ParseSingleTypeToken( ParseCursor buffer , IVariableStore args , bool forceToFind , out IPTypeToken typeToken )
		{
			if( buffer.IsSecondaryKind( NodeKind.Group ) )
			{
				var left_paren = buffer.CurrentToken();
				buffer.TryAdvance();
				if( ParseTypeReference( buffer , args , forceToFind , out typeToken ) == false )
				{
					return false;
				}
				// A missing close group returns false with the inner token still set.
				if( buffer.IsTokenKind( NodeKind.Group ) == false )
				{
					return false;
				}
				var right_paren = buffer.CurrentToken();
				buffer.TryAdvance();

				typeToken = new 型名囲い句( left_paren , typeToken , right_paren );
			}
			else if( buffer.IsSecondaryKind( NodeKind.DoubleQuote ) )
			{
				DoubleQuotedPhrase doubleQuoted;
				if( !this.ParseDoubleQuoted( buffer , out doubleQuoted ) )
				{
					typeToken = null;
					return false;
				}

				// An unknown quoted name still yields a 種類字句, with a null type, and nothing is
				// added to references.
				var type = args.Plugins().FindType( doubleQuoted.ActualText );
				PType ptype;
				if( type != null )
				{
					ptype = PTypeManaged.GetInstance( type );
					args.CurrentFile().References.Add( ptype );
				}
				else
				{
					ptype = null;
				}

				typeToken = new 種類字句( doubleQuoted.Text , doubleQuoted.Range , ptype );
			}
			else if( buffer.HasNextToken< 種類字句 >() )
			{
				typeToken = buffer.CurrentToken() as 種類字句;
				if( !buffer.TryAdvance() )
				{
					// At the end of input the token is returned with true, before it is added to
					// references.
					return true;
				}
				// When the type is followed by a statement end or type continuation, false is
				// returned with the token set. ParseTypeReference treats that as a finished type
				// and skips its suffix loops. This path does not add the type to references.
				if( IsStatementEnd( buffer ) || IsTypeContinuation( buffer ) )
				{
					return false;
				}
				args.CurrentFile().References.Add( typeToken.LanderoType );
			}
			else
			{
				IdentName modelName;
				if( forceToFind && TryParseIdentName( buffer , out modelName , ParamKind.HeadAlt , Array.Empty<Keywords>() ) )
				{
					StringBuilder sb = null;
					var position = modelName.Range.Start;	//これより後はappend変更に伴い値が変わるので退避
					// Dotted parts are joined: A . B . C becomes one IdentName "A.B.C" that starts
					// at the first part, with length equal to the joined text. A dot followed by
					// whitespace or end of input stops the join, and the dot is kept.
					while( buffer.IsPhraseType( PhraseTypes.ピリオド字句 ) )
					{
						if( sb == null )
						{
							sb = new StringBuilder( modelName.Text );
						}
						sb.Append( buffer.CurrentToken().Text );
						if( !buffer.TryAdvance() || buffer.IsWhiteSpace() )
						{
							break;
						}
						IdentName modelName2;
						TryParseIdentName( buffer , out modelName2 , ParamKind.HeadAlt , Array.Empty<Keywords>() );
						sb.Append( modelName2.Text );
					}

					if( sb != null )
					{
						modelName = new IdentName( sb.ToString() , new CodeRange( position , sb.Length ) );
					}

					typeToken = ResolveTypeToken( modelName , args );
				}
				else
				{
					typeToken = null;
				}
			}

			return true;
		}
	}
}
