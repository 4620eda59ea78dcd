/*
 * Runs a task through NZApplication.asyncManager and delivers its result either to a callback or
 * through a Future. The callback overloads hand the callback to QueueOnMainThread after the task
 * returns. The Future overloads call Produce on the Future they return. The overloads whose tasks
 * return NZResult call TestEnv.SafeRelease after the task, whether it returned or threw, which
 * frees the slot taken when a test sets TestEnv.dummyResponse. When asyncManager is null each
 * overload logs an error and returns early: the task never runs, no callback fires, and the Future
 * overloads return null.
 */
using System;

using Valrinor.Base;

using UnityEngine;

namespace Valrinor.SDK.Internal
{
    /// <summary>
    /// Has no instance state; every member is static, so all calls share
    /// NZApplication.asyncManager.
    /// </summary>
    internal sealed class Async
    {
        public Async() { }

        /// <hide/>
        public static void RunAsync<T>(Func<NZResult<T>> task, Action<NZResult<T>> callback)
        {
            // Nothing is queued on this path, so the callback is never invoked and the caller gets
            // no signal beyond the log line.
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return;
            }

            NZApplication.asyncManager.RunAsync(() =>
            {
                NZResult<T> result;
                // The finally releases the test semaphore even if the task throws; a throwing task
                // leaves the lambda before the callback is queued, so the callback does not run.
                try
                {
                    result = task();
                }
                finally
                {
                    TestEnv.SafeRelease();
                }

                NZApplication.asyncManager.QueueOnMainThread(() =>
                {
                    // A null callback is allowed: the task still runs and its result is dropped.
                    if (callback != null)
                    {
                        callback(result);
                    }
                });
            });
        }

        /// <hide/>
        public static void RunAsync<T>(Func<NZResult<T>> task, Action<NZResult, T> callback)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return;
            }

            NZApplication.asyncManager.RunAsync(() =>
            {
                NZResult<T> result;
                try
                {
                    result = task();
                }
                finally
                {
                    TestEnv.SafeRelease();
                }

                NZApplication.asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                    {
                        // Hands the caller the whole result plus its content as a separate
                        // argument, so the code and the payload arrive together.
                        callback(result, result.content);
                    }
                });
            });
        }

        /// <hide/>
        public static void RunAsync(Func<NZResult> task, Action<NZResult> callback)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return;
            }

            NZApplication.asyncManager.RunAsync(() =>
            {
                NZResult result;
                try
                {
                    result = task();
                }
                finally
                {
                    TestEnv.SafeRelease();
                }

                NZApplication.asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                    {
                        callback(result);
                    }
                });
            });
        }

        /// <hide/>
        public static void RunAsync<T>(Func<T> task, Action<T> callback)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return;
            }

            NZApplication.asyncManager.RunAsync(() =>
            {
                // There is no try block here, so a throwing task skips the callback.
                var result = task();

                NZApplication.asyncManager.QueueOnMainThread(() =>
                {
                    if (callback != null)
                    {
                        callback(result);
                    }
                });
            });
        }

        /// <hide/>
        public static Future<NZResult<T>> RunAsync<T>(Func<NZResult<T>> task)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                // Callers of the Future overloads must check for null before using the returned
                // Future.
                return null;
            }

            var ft = new Future<NZResult<T>>();

            NZApplication.asyncManager.RunAsync(() =>
            {
                NZResult<T> result;
                try
                {
                    result = task();
                }
                catch (Exception e)
                {
                    // A throwing task still completes the Future, so a waiting Acquire returns.
                    ft.Produce(new NZResult<T>(NZResult.NZResultCode.ClientException, e.ToString()));
                    // Rethrows after producing so the exception still reaches asyncManager; on
                    // this path the Future is produced before the finally releases the semaphore,
                    // while on success the release comes first and Produce follows.
                    throw;
                }
                finally
                {
                    TestEnv.SafeRelease();
                }
                ft.Produce(result);
            });

            return ft;
        }

        /// <hide/>
        public static Future<NZResult> RunAsync(Func<NZResult> task)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new Future<NZResult>();

            NZApplication.asyncManager.RunAsync(() =>
            {
                NZResult result;
                try
                {
                    result = task();
                }
                catch (Exception e)
                {
                    // The description is the exception's full ToString text, which includes its
                    // stack trace.
                    ft.Produce(new NZResult(NZResult.NZResultCode.ClientException, e.ToString()));
                    throw;
                }
                finally
                {
                    TestEnv.SafeRelease();
                }

                ft.Produce(result);
            });

            return ft;
        }

        /// <hide/>
        public static Future<T> RunAsync<T>(Func<T> task)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new Future<T>();

            NZApplication.asyncManager.RunAsync(() =>
            {
                T result;
                try
                {
                    result = task();
                }
                catch
                {
                    // On failure the Future receives default(T), for example null for a reference
                    // type or 0 for int, which a reader cannot tell apart from a task that
                    // returned that value.
                    ft.Produce(default(T));
                    throw;
                }
                ft.Produce(result);
            });

            return ft;
        }

        /// <hide/>
        public static Future<object> RunAsync(Action task)
        {
            if (NZApplication.asyncManager == null)
            {
                Valrinor.Base.NZDebug.Error("AsyncManager.instance is null");
                return null;
            }

            var ft = new Future<object>();

            NZApplication.asyncManager.RunAsync(() =>
            {
                try
                {
                    task();
                }
                catch
                {
                    ft.Produce(null);
                    throw;
                }
                // A plain Action has no result, so a fresh object is produced only to signal
                // completion; a throwing task produces null instead.
                ft.Produce(new object());
            });

            return ft;
        }
    }
}
