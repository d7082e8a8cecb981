/*
 * Keeps a process-wide map from a path to the key of the task that holds it. A task owns a path
 * from LockPath until it calls UnlockPath for that path or UnlockPaths for its key. Lookups use
 * the dictionary's default comparer, so paths and keys must match exactly, including case.
 */
using System;
using System.Collections.Generic;
using UTrace;

namespace PelvaNia.Framework
{
    public class PathLocker
    {
        // all files locked under this path
        static Dictionary<string, string> _TaskStatusMap = new Dictionary<string, string>();
        /// <summary>
        /// Exposes the live dictionary itself, so callers that change it bypass the ownership
        /// checks below.
        /// </summary>
        public static Dictionary<string, string> TaskStatusMap {  get { return _TaskStatusMap;  } }

        /// <summary>
        /// Returns true if the path was free and is now recorded for taskKey, or if it is already
        /// held by that same key. Returns false if another task holds it; lockedTaskKey then names
        /// that holder, and is empty if the path was free.
        /// </summary>
        public static bool LockPath(string taskKey, string path, out string lockedTaskKey)
        {
            bool lockedPath = false;
            if (IsPathLocked(path, out lockedTaskKey))
            {// if locked by us, we can return success
                if (lockedTaskKey.CompareTo(taskKey) == 0)
                {
                    lockedPath = true;
                }
            }
            else
            {// do the locking
                TaskStatusMap.Add(path, taskKey);
                lockedPath = true;
            }
            return lockedPath;
        }

        /// <summary>
        /// Removes the entry only when taskKey is its owner; any other caller leaves it in place.
        /// </summary>
        public static void UnlockPath(string taskKey, string path)
        {
            if (TaskStatusMap.ContainsKey(path))
            {// remove if locked by this task
                if (TaskStatusMap[path].CompareTo(taskKey) == 0)
                {
                    TaskStatusMap.Remove(path);
                }
            } 
        }

        public static void UnlockPaths(string taskKey)
        {
            // Paths are collected first because removing entries while enumerating the dictionary
            // throws InvalidOperationException.
            List<string> removeList = new List<string>();
            foreach(KeyValuePair<string, string> keyVal in TaskStatusMap)
            {
                if (keyVal.Value.CompareTo(taskKey) == 0)
                {
                    removeList.Add(keyVal.Key);
                }
            }
            foreach(string path in removeList)
            {
                TaskStatusMap.Remove(path);
            }
        }

        /// <summary>
        /// Sets taskKey to an empty string when the path has no owner.
        /// </summary>
        public static bool IsPathLocked(string path, out string taskKey)
        {
            taskKey = string.Empty;
            bool locked = false;
            if (TaskStatusMap.ContainsKey(path))
            {
                locked = true;
                taskKey = TaskStatusMap[path];
            }
            return locked;
        }
    }
}
