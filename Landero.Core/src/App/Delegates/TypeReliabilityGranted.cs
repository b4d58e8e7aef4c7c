/*
 * Screens loaded assemblies by a hash of their strong-name public key and checks the running
 * executable's path. ValidateAssembly lets this assembly and the assembly defining Assembly
 * through by code base, accepts listed hashes, switches ScriptEngine.Behavior for one, and throws
 * for the rest. ExecutablePaths computes its directory fields once, in the static constructor.
 */
using System;
using System.Security.Policy;
using System.Reflection;
using brirevo;
using System.IO;
using Landero;

namespace App.Delegates {
internal class AssemblyVerifier {
	static StrongName getStrongName(Assembly assm){
		var an=assm.GetName();
		var pubToken=an.GetPublicKeyToken();
		// Assemblies without a public key token cannot be hashed, so they are rejected.
		if(null==pubToken){ throw new NotSupportedException(); }
	    var strongNamePubKey=new System.Security.Permissions.StrongNamePublicKeyBlob(pubToken);
		return new StrongName(strongNamePubKey,an.Name,an.Version);
	}
	static internal int ValidateAssembly(Assembly assm){
		var codeBase=assm.CodeBase;
		// The comparison ignores case; a match returns 0 without hashing.
		if(0==string.Compare(typeof(AssemblyVerifier).Assembly.CodeBase,codeBase,true)){ return 0; }
		if(0==string.Compare(typeof(Assembly).Assembly.CodeBase,codeBase,true)){ return 0; }
		var HashCode=getHashCode(getStrongName(assm).PublicKey.ToString());
		if(	-523950911==HashCode||
			-2020803201==HashCode|| 
			1345275546==HashCode|| 
			172388013==HashCode
		){}else if(-1335045206==HashCode){
			ScriptEngine.Behavior=SpanKind.Marked;
		}else{
			throw new NotSupportedException();
		}
		return HashCode;
	}
	/// <summary>
	/// Even-index characters feed num2 and odd-index ones feed num; both are then combined with
	/// wrapping int arithmetic.
	/// </summary>
	static int getHashCode(string key){
	    int num = 352654597;
	    int num2 = 352654597;
	    bool flag = false;
	    for (int i = 0; i < key.Length; i++) {
	        if (flag) {
	            num = ((num << 5) + num + (num >> 27)) ^ key[i];
	        }
	        else {
	            num2 = ((num2 << 5) + num2 + (num2 >> 27)) ^ key[i];
	        }
	        flag = !flag;
	    }
	    return num + num2 * 1566083941;
	}
}
internal static class ExecutablePaths {
	static internal string ExecutableDirectory;
	static internal string ExecutableDirectoryWithSeparator;
	static ExecutablePaths(){
		ExecutableDirectory=Path.GetDirectoryName(brirevo.FileUtils.GetExecutablePath());
		// ExecutableDirectoryWithSeparator stays null when the path yields no directory.
		if(!string.IsNullOrEmpty(ExecutableDirectory)){
			ExecutableDirectoryWithSeparator=FileUtils.YenSuffix(Path.Combine(ExecutableDirectory,Resources.StringTable.GetString174()));
		}
	}
	static internal void ValidateExecutablePath(){
		var exePath=brirevo.FileUtils.GetExecutablePath();
		var i=exePath.Length;
		for(int iChar=0;iChar<i;iChar++){
			if(exePath[iChar]==0x202d || exePath[iChar]==0x202e){
				throw new InvalidOperationException(Resources.StringTable.GetString175());
			}
		}
	}
}
}
