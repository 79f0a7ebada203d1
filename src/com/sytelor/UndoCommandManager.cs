/*
 * Keeps undo actions on a stack: Push adds one, Undo pops and runs the newest, Clear drops all,
 * and each raises onUndoStateChanged afterwards.
 */
using System;
using System.Collections.Generic;

namespace com.sytelor {
    /// <summary>
    /// 铺贴改动的撤销：每步改动记下还原它的操作，后进先出
    /// </summary>
    public class UndoCommandManager : Singleton<UndoCommandManager> {
        /// <summary>
        /// 能否撤销变化时通知，参数为还有可撤销的改动
        /// </summary>
        public event Action<bool> onUndoStateChanged;

        private readonly Stack<Action> _commands = new Stack<Action>();

        public void Push(Action undo) {
            _commands.Push(undo);
            _StateChanged();
        }

        public void Undo() {
            if(_commands.Count == 0)
                return;
            // After pushing A and then B, Undo runs B and then A; a third Undo does nothing and
            // raises no event.
            _commands.Pop()();
            _StateChanged();
        }

        /// <summary>
        /// 换了房间，之前的改动不能再撤销
        /// </summary>
        public void Clear() {
            _commands.Clear();
            // Raised even when nothing was stored, so listeners get false.
            _StateChanged();
        }

        private void _StateChanged() {
            if(onUndoStateChanged != null)
                onUndoStateChanged(_commands.Count > 0);
        }
    }
}
