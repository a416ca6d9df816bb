// Stand-in for the app's server: start options, data loading and the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Server
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = 9100, httpPort = 9101;
			string admin = null, httpDir = null, cfgDir = null;
			bool exitOnEof = false;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--port": port = int.Parse(args[++i]); break;
					case "--http-port": httpPort = int.Parse(args[++i]); break;
					case "--admin": admin = args[++i]; break;
					case "--http-dir": httpDir = args[++i]; break;
					case "--cfg": cfgDir = args[++i]; break;
					case "--exit-on-eof": exitOnEof = true; break;
				}
			}
			LoadCfg(cfgDir ?? FindCfg());
			GameServer game = new GameServer();
			if (admin != null)
			{
				int i = admin.IndexOf(':');
				game.AddUser(admin.Substring(0, i), admin.Substring(i + 1), cyvalix.online.msg.UserType.ADMIN, "管理员");
			}
			game.Start(port);
			new HttpServer(game, httpDir).Start(httpPort);
			Console.WriteLine("listening " + port + " " + httpPort);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.StartsWith("alert ")) game.AlertAll(line.Substring(6));
			}
			if (!exitOnEof) Thread.Sleep(Timeout.Infinite);
		}

		static string FindCfg()
		{
			for (DirectoryInfo d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "Assets", "StreamingAssets", "cfg");
				if (Directory.Exists(p)) return p;
			}
			return "Assets/StreamingAssets/cfg";
		}

		static void LoadCfg(string dir)
		{
			foreach (KeyValuePair<string, cfg.CfgManager.OnLoaded> pair in cfg.CfgManager.GetAll())
			{
				string file = Path.Combine(dir, pair.Key);
				if (!File.Exists(file))
				{
					Console.Error.WriteLine("missing cfg " + file);
					return;
				}
				pair.Value(File.ReadAllBytes(file));
			}
			Singleton<BookMgr>.Ins.Init();
		}
	}
}
