/*
 * Turns multi-line text into key/value maps or lists, one entry per line split at a chosen
 * separator character. DicGet and ListGet each read the text line by line from a UTF-8 memory
 * stream and trim every piece they keep. CreatDirectory is a separate helper that creates a folder
 * only when it does not exist yet.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class ReadTxtTool
{
	public static Dictionary<string, string> DicGet(string text)
	{
		return DicGet(text, ';');
	}

	public static Dictionary<string, string> DicsGet(string text)
	{
		return DicGet(text, '=');
	}

	/// <summary>
	/// Each line splits at its first separator only, so "a;b;c" gives key "a" and value "b;c".
	/// Lines without both parts are skipped. A repeated key makes Dictionary.Add throw.
	/// </summary>
	public static Dictionary<string, string> DicGet(string text, char c)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();

		MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text));
		StreamReader sr = new StreamReader(ms);
		char[] separators = { c };
		string line = string.Empty;
		while ((line = sr.ReadLine()) != null)
		{
			string[] tokens = line.Split(separators , 2 , StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length < 2 || tokens[0] == null || tokens[1] == null)
			{
				continue;
			}
			parameters.Add(tokens[0].Trim(), tokens[1].Trim());
		}
		return parameters;
	}

	/// <summary>
	/// Keeps only the trimmed text before the first separator on each line, so "x=1" adds "x". An
	/// empty line splits into no tokens and is skipped.
	/// </summary>
	public static List<string> ListGet(string text, char c)
	{
		List<string> list = new List<string>();
		MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(text));
		StreamReader sr = new StreamReader(ms);
		char[] separators = { c };
		string line = string.Empty;
		while ((line = sr.ReadLine()) != null)
		{
			string[] tokens = line.Split(separators , 2 , StringSplitOptions.RemoveEmptyEntries);
			if (tokens.Length <= 0 || tokens[0] == null)
			{
				continue;
			}
			list.Add(tokens[0].Trim());
		}
		return list;
	}

	/// <summary>
	/// 创建文件路径
	/// </summary>
	/// <param name="path"></param>
	public static void CreatDirectory(string path)
	{
		if (!Directory.Exists(path))
			Directory.CreateDirectory(path);
	}
}
