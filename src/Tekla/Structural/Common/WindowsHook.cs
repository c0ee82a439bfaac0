/*
 * Installs Windows hooks on the process's first thread and forwards keyboard, retrieved-message
 * and window-procedure events to managed handlers. Each Attach method builds a hook object whose
 * base constructor registers the callback at once and keeps the Win32 hook handle. The callbacks
 * decode the native arguments, call the handler, then chain to the next hook with that same
 * handle. Disposing the returned object removes the hook.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Tekla.Structural.Common
{
    public static class WindowsHook
    {
        /// <summary>
        /// Returning true swallows the keystroke instead of passing it down the hook chain.
        /// </summary>
        public delegate bool KeyboardHandler(Keys keys, bool extended, bool alt, int repeatCount, KeyState keyState);
        /// <summary>
        /// The returned message replaces the original in the queue record the application then
        /// sees.
        /// </summary>
        public delegate Message MessageHandler(bool messageRemoved, Message message);
        public delegate void WindowHandler(bool currentThread, Message message);

        /// <summary>
        /// The hook is live as soon as this returns, so keep the result and dispose it to unhook.
        /// </summary>
        public static IDisposable AttachKeyboard(KeyboardHandler handler)
        {
            return new KeyboardHook(handler);
        }

        public static IDisposable AttachMessage(MessageHandler handler)
        {
            return new MessageHook(handler);
        }

        public static IDisposable AttachWindowProc(WindowHandler handler)
        {
            return new WindowHook(handler);
        }

        private abstract class Hook<THandler, THookProcedure> : Disposable
        {
            /// <summary>
            /// Keeps the delegate reachable for the hook's lifetime; without this reference the
            /// garbage collector could free a callback native code still calls.
            /// </summary>
            private readonly THookProcedure _procedure;

            protected Hook(HookType type, THandler handler)
            {
                Type = type;
                Handler = handler;

                // Type and Handler are assigned first because Attach reads Type and the callback
                // reads Handler.
                _procedure = HookProcedureCore;
                Handle = Attach(_procedure);
            }

            protected HookType Type { get; private set; }
            protected IntPtr Handle { get; private set; }  // Handle is the pointer pointing to the active hook that we need to unhook when we exit
            protected THandler Handler { get; private set; }

            /// <summary>
            /// A zero module handle pairs with a specific thread id for a thread-local hook.
            /// </summary>
            protected IntPtr Instance
            {
                get { return IntPtr.Zero; }
            }

            protected int ThreadId
            {
                // Targets the process's first listed thread, not necessarily the thread creating
                // the hook.
                get { return Process.GetCurrentProcess().Threads[0].Id; }
            }

            protected abstract THookProcedure HookProcedureCore { get; }
            protected abstract IntPtr Attach(THookProcedure procedure);

            protected override void Dispose(bool disposing)
            {
                base.Dispose(disposing);
                User32NativeMethods.UnhookWindowsHookEx(Handle);
            }
        }

        private class KeyboardHook : Hook<KeyboardHandler, HookProcedure>
        {
            public KeyboardHook(KeyboardHandler handler)
                : base(HookType.KEYBOARD, handler)
            {
            }

            protected override HookProcedure HookProcedureCore
            {
                get
                {
                    return
                        (code, wParam, lParam) =>
                        {
                            // Negative codes must go straight to the next hook without processing.
                            if (code >= 0)
                            {
                                // lParam bits: 0-15 repeat count, 24 extended key, 29 Alt held, 30
                                // key previously down, 31 set on release. For example 0x40000001
                                // gives repeat 1, previously down, still down, so KeyState.Press.
                                var repeatCount = (int)lParam & 0xFFFF;
                                var alt = ((int)lParam >> 29 & 1) == 1;
                                var extended = ((int)lParam >> 24 & 1) == 1;
                                var down = ((int)lParam >> 31 & 1) == 0;
                                var previous = ((int)lParam >> 30 & 1) == 1;

                                // Previously up means a fresh Down; previously down means
                                // auto-repeat Press while held, or Up once released.
                                if (Handler((Keys)(int)wParam, extended, alt, repeatCount, previous ? down ? KeyState.Press : KeyState.Up : KeyState.Down))
                                {
                                    // A nonzero result tells Windows to discard the keystroke.
                                    return (int)Handle;
                                }
                            }
                            return User32NativeMethods.CallNextHookEx(Handle, code, wParam, lParam);
                        };
                }
            }

            protected override IntPtr Attach(HookProcedure procedure)
            {
                return User32NativeMethods.SetWindowsHookEx(Type, procedure, Instance, ThreadId);
            }
        }

        private class MessageHook : Hook<MessageHandler, MessageHookProcedure>
        {
            public MessageHook(MessageHandler handler)
                : base(HookType.GET_MESSAGE, handler)
            {
            }

            private int HookProcedureImpl(int nCode, IntPtr wParam, ref Message message)
            {
                if (nCode >= 0)
                {
                    // A nonzero wParam means the message is being removed from the queue; the
                    // handler's result is written back through the ref.
                    message = Handler(wParam != IntPtr.Zero, message);
                }
                return User32NativeMethods.CallNextHookEx(Handle, nCode, wParam, ref message);
            }

            protected override MessageHookProcedure HookProcedureCore
            {
                get { return HookProcedureImpl; }
            }

            protected override IntPtr Attach(MessageHookProcedure procedure)
            {
                return User32NativeMethods.SetWindowsHookEx(Type, procedure, Instance, ThreadId);
            }
        }

        private class WindowHook : Hook<WindowHandler, WindowHookProcedure>
        {
            public WindowHook(WindowHandler handler)
                : base(HookType.CALL_WINDOW_PROC, handler)
            {
            }

            private int HookProcedureImpl(int nCode, IntPtr wParam, ref CWPStruct msg)
            {
                if (nCode >= 0)
                {
                    // A nonzero wParam means the current thread sent the message; the handler gets
                    // a copy, so the native record is unchanged.
                    Handler(wParam != IntPtr.Zero, Message.Create(msg.hWnd, msg.Message, msg.wParam, msg.lParam));
                }
                return User32NativeMethods.CallNextHookEx(Handle, nCode, wParam, ref msg);
            }

            protected override WindowHookProcedure HookProcedureCore
            {
                get { return HookProcedureImpl; }
            }

            protected override IntPtr Attach(WindowHookProcedure procedure)
            {
                return User32NativeMethods.SetWindowsHookEx(Type, procedure, Instance, ThreadId);
            }
        }
    }
}
