/*
 * Walks the phrase tree of Landero files to collect, without duplicates, the assemblies that
 * static call targets and plugin types come from. It also supplies small IL-emitting helpers and
 * argument-slot classes, each of which pairs a declared local with the phrase that fills it.
 * AssemblyCollector keeps one list across calls, so several files can feed the single result read
 * through ReferencedAssemblies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using Landero.Model;
using Landero.Model.Phrase;
using Landero.TypeModel;

namespace Landero.Compiler
{
	internal class AssemblyCollector : CodeModelWalker<IPhrase>
	{
		LanderoFile targetFile;
		/// <summary>
		/// Each assembly appears once, in first-seen order; the list is never cleared, so every
		/// CollectAssemblies call adds to the same result.
		/// </summary>
		List<Assembly> assemblies = new List<Assembly>();

		internal void CollectAssemblies(List<LanderoFile> landeroFiles)
		{
			foreach (var item in landeroFiles)
			{
				this.targetFile = item;
				// The walk starts with a null context; Walk never reads the context itself and
				// only hands it on to base.Walk.
				this.targetFile.Treat<IPhrase>(this, null);
			}
		}
		
		internal void CollectAssemblies(LanderoFile targetFile)
		{
			this.targetFile = targetFile;
			
			this.targetFile.Treat<IPhrase>(this, null);
		}

		public override bool Walk(IRefactorableElement code, IPhrase context)
		{
			return this.Walk((IPhrase)code, context);
		}
		
		#region implemented abstract members of Landero.Model.CodeModelWalker
		public override bool Walk(IPhrase code, IPhrase context)
		{
			if ((object)code is StaticCallExpression)
			{
				// 動詞用メソッドの登録
				StaticCallExpression co = (object)code as StaticCallExpression;
				Assembly assm = co.MethodInfo.DeclaringType.ManagedType.Assembly;

				// アセンブリを記録する
				if (!assemblies.Contains(assm))
				{
					assemblies.Add(assm);
				}

				// The result of walking the arguments is discarded and control falls through to
				// the type-token check, so this branch always ends by returning true.
				base.Walk(co.Phrases, context);
			}
			else if ((object)code is IPhraseContainer)
			{
				return base.Walk(((object)code as IPhraseContainer).Phrases, context);
			}
			else if((object)code is ブロック句)
			{
				ブロック句 block_code = (object)code as ブロック句;
				
				return base.Walk(block_code.Statements, context);
			}
			
			if((object)code is 種類字句)
			{
				// Only plugin types contribute an assembly; any other PType becomes null through
				// the as-cast and is skipped.
				PTypePlugin ptp = ((Token)((object)code as 種類字句)).GetPType() as PTypePlugin;
				if (ptp != null)
				{
					Assembly assm = ptp.ManagedType.Assembly;

					// アセンブリを記録する
					if (!assemblies.Contains(assm))
					{
						assemblies.Add(assm);
					}
				}
			}
			
			return true;
		}
		#endregion

		public List<Assembly> ReferencedAssemblies {
			get {
				// Returns the live list, not a copy, so later collection calls change what a
				// caller already holds.
				return assemblies;
			}
		}
	}
	
	/// <summary>
	/// IL生成の補助
	/// </summary>
	internal static class ILEmitHelper
	{

		internal static void EmitGetter(ILGenerator ilGen, Type instanceType, string propertiesName)
		{
			// The instance must already be on the evaluation stack; an unknown property name makes
			// GetProperty return null, so GetGetMethod throws.
			ilGen.Emit(OpCodes.Callvirt, instanceType.GetProperty(propertiesName).GetGetMethod());
		}

		internal static void EmitSetter(ILGenerator ilGen, Type instanceType, string propertiesName)
		{
			ilGen.Emit(OpCodes.Callvirt, instanceType.GetProperty(propertiesName).GetSetMethod());
		}

		/// <summary>
		/// メソッド呼び出しを出力する
		/// </summary>
		/// <param name="ilGen">IL</param>
		/// <param name="instanceType">インスタンス</param>
		/// <param name="functionName">関数名</param>
		/// <param name="param">引数の型</param>
		internal static void EmitMethodCall(ILGenerator ilGen, Type instanceType, string functionName, Type[] param)
		{
			if (param == null)
			{
				// With no parameter types the lookup is by name alone, which throws
				// AmbiguousMatchException when the name is overloaded.
				ilGen.Emit(OpCodes.Callvirt, instanceType.GetMethod(functionName));
			}
			else
			{
				ilGen.Emit(OpCodes.Callvirt, instanceType.GetMethod(functionName, param));
			}
		}
	}

	internal class ArrayLiteralBuilder : ArgumentSlot
	{
		public List<ArrayElementSlot> Elements = new List<ArrayElementSlot>();

		internal static ArgumentSlot CreateForArray(ILGenerator il_gen, IPhrase @sentence)
		{
			ArrayLiteralBuilder instance = new ArrayLiteralBuilder();
			
			instance.OutputParameterBox = il_gen.DeclareLocal(typeof(PVariableNameBox[]));
			if ((object)@sentence is 配列句)
			{
				foreach (IPhrase tokenOpr in ((object)@sentence as 配列句).ActualPhrases)
				{
					LocalBuilder argBox = il_gen.DeclareLocal(typeof(PVariableNameBox));

					// One PVariableNameBox local per element, kept in phrase order; a phrase that
					// is not a 配列句 leaves Elements empty.
					instance.Elements.Add(new ArrayElementSlot(argBox, tokenOpr));
				}
			}
			
			return instance;
		}
	}
	
	internal class TypedLocalSlot : ArgumentSlot
	{
		internal IPhrase SourcePhrase;
		internal Type TargetType;
		
		public TypedLocalSlot(LocalBuilder localBox, IPhrase tokOpr, Type typeInstance)
		{
			OutputParameterBox = localBox;
			SourcePhrase = tokOpr;
			TargetType = typeInstance;
		}

	}
	
	internal class PhraseLocalSlot : ArgumentSlot
	{
		internal IPhrase SourcePhrase;
		
		public PhraseLocalSlot(LocalBuilder localBox, IPhrase stmt)
		{	
			OutputParameterBox = localBox;
			SourcePhrase = stmt;
		}
	}
}
