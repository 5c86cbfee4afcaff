using System;
using System.Windows.Forms;

namespace BabeEx
{
    static class Program
    {
        /// <summary>
        /// Wires the natives to the engine, then runs the game script given as the first argument.
        /// The blank window stands in for the engine's; closing it ends the program.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Engine.Init(Engine.Log, Engine.RenderEvent, Engine.OnLogColor);
            Form window = new Form();
            Babe.Lua.DoFile(args[0]);
            Application.Run(window);
        }
    }
}
