/*
 * Holds the settings for building a script project: plain fields set by callers, a version-info
 * dictionary, a four-part project version, and the message notifier stored as an
 * assembly-qualified type name. SetFromLanderoFile copies the script's global annotations into
 * these fields, so calling it after setting them by hand overwrites RunAsAdmin, Wpf and Title, and
 * possibly Company and ProjectVersion.
 */
using System;
using System.Collections.Generic;
using ConsoleDebugging;

namespace Landero.Compiler
{
	/// <summary>
	/// Build settings for turning a script project into a standalone program; SetFromLanderoFile
	/// fills most of them from the script's global annotations.
	/// </summary>
	public class CompileOptions
	{
		public CompileKind Kind;
		public bool X86ModeOnly = false;
		public bool RunAsAdmin = false;
		public bool MonoMode = false;
		public bool Wpf = false;
		public bool OutputPdb = false;
		public bool HasRemoteDebugger = false;
		public string DreamerPhrase;
		public string AppEnvironmentName;

		public PluginPackaging Packaging = PluginPackaging.IncludeRequiredOnly;
		public String MessageNotifierName = typeof (ConsoleMessageNotifier).AssemblyQualifiedName;

		public string IconFile, KeyContainer, KeyFile;
		public int[] ProjectVersion = new[] { 1, 0, 0, 0 };
		public readonly Dictionary<string, string> VersionInfo = new Dictionary<string, string>();

		public void SetVersionInfo(Dictionary<string, string> versionInfo)
		{
			// This merges rather than replaces: matching keys are overwritten and keys absent from
			// the argument stay.
			foreach (var item in versionInfo) {
				VersionInfo[item.Key] = item.Value;
			}
		}

		public void SetFromLanderoFile(LanderoFile rdr)
		{
			RunAsAdmin = rdr.Global.ContainsAnnotation("Administrator");
			Wpf = rdr.Global.ContainsAnnotation("WPF");

			string productName;
			if (!rdr.Global.TryGetAnnotation("Name", out productName)) {
				// Without a Name annotation, the title is taken from the script's path through
				// OnlyLabel.
				productName = brirevo.FileUtils.OnlyLabel(rdr.FullPath);
			}
			VersionInfo["Title"] = productName;
			string company;
			// Company is set only when annotated; otherwise any earlier value stays.
			if (rdr.Global.TryGetAnnotation("Company", out company)) {
				VersionInfo["Company"] = company;
			}
			string projectVersion;
			if (rdr.Global.TryGetAnnotation("ProjectVersion", out projectVersion)) {
				SetProjectVersionNumber(projectVersion);
			}
		}

		private void SetProjectVersionNumber(string numbers)
		{
			var tokens = numbers.Split('.');
			ProjectVersion = new int[] { 0, 0, 0, 0 };
			int.TryParse(tokens[0], out ProjectVersion[0]);
			if (tokens.Length > 1) {
				int.TryParse(tokens[1], out ProjectVersion[1]);
			}
			if (tokens.Length > 2) {
				int.TryParse(tokens[2], out ProjectVersion[2]);
			}
			if (tokens.Length > 3) {
				int.TryParse(tokens[3], out ProjectVersion[3]);
			}
		}
		internal string FormatProjectVersion()
		{
			return string.Format("{0}.{1}.{2}.{3}", ProjectVersion[0], ProjectVersion[1], ProjectVersion[2], ProjectVersion[3]);
		}

		public void SetMessageNotifier(Type type)
		{
			MessageNotifierName = type.AssemblyQualifiedName;
		}
		internal Type ResolveMessageNotifierType()
		{
			// Passing true makes an unresolvable name throw instead of returning null.
			return Type.GetType(MessageNotifierName, true);
		}
	}
}
