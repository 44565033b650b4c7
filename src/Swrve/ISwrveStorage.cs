using System;


using Swrve.Helpers;

namespace Swrve {
    /// <summary>
    /// Storage keyed by tag and optional user id; a null user id falls back to the anonymous user.
    /// </summary>
    public interface ISwrveStorage {
        /// <summary>
        /// Save data on filesystem for tag and String user id. If no user id is specified the anonymous user data is used.
        /// </summary>
        /// <param name="tag">tag or identifier of the file to store. If no user is specified a default is used. Cannot be null.</param>
        /// <param name="data">data string to write into the file. Cannot be null.</param>
        /// <param name="userId">optional user identifier to help multi user cache. Defaults to current anon user. Cannot be null.</param>
        void Save(string tag, string data, string userId = null);

        /// <summary>
        /// Load from the filesystem the data blob for tag and user id.
        /// </summary>
        /// <param name="tag">tag or identifier of the file to store. If no user is specified a default is used. Cannot be null.</param>
        /// <param name="userId">optional user identifier to help multi user cache. Defaults to current anon user. Cannot be null.</param>
        /// <returns>the string data in the file or null if the file does not exist</returns>
        string Load(string tag, string userId = null);

        /// <summary>
        /// Remove cache file from device storage
        /// </summary>
        /// <param name="tag">tag or identifier of the file to store. If no user is specified a default is used. Cannot be null.</param>
        /// <param name="userId">optional user identifier to help multi user cache. Defaults to current anon user. Cannot be null.</param>
        void Remove(string tag, string userId = null);

        /// <summary>
        /// Some implementations might require, specially the mobile devices, some post-loaded security checks. This method allows to set up a callback that will be called when these checks fail.
        /// In the case of mobile devices (iOS and Android) this would be called when we detect a potential security breach in the saved files by the user.
        /// </summary>
        /// <param name="callback">The callback that will be invoked when the security checks fail</param>
        void SetSecureFailedListener(Action callback);

        /// <summary>
        /// Same as <see cref="Swrve.ISwrveStorage.Save(string, string, string)"/> with a hash associated with the data for integrity checking.
        /// </summary>
        /// <param name="tag">tag or identifier of the file to store. If no user is specified a default is used. Cannot be null.</param>
        /// <param name="data">data string to write into the file. Cannot be null.</param>
        /// <param name="userId">optional user identifier to help multi user cache. Defaults to current anon user. Cannot be null.</param>
        void SaveSecure(string tag, string data, string userId = null);

        /// <summary>
        /// Load from the filesystem (or other storage) the secure data blob for tag and user id.
        /// </summary>
        /// <param name="tag">tag or identifier of the file to store. If no user is specified a default is used. Cannot be null.</param>
        /// <param name="userId">optional user identifier to help multi user cache. Defaults to current anon user. Cannot be null.</param>
        /// <returns>the string data in the file or null if the file does not exist</returns>
        string LoadSecure(string tag, string userId = null);
    }
}
