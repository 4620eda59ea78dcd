/*
 * Holds one pending server call and applies its reply through a chain of optional delegates. A
 * public constructor stores the request's handler, either plain or taking sub-info, together with
 * the four common steps. Later, exactly one of the Execute overloads, TimeOut or RefreshSetting
 * settles the call. Until then IsExpired compares the age since construction with
 * RsNetwork.TimeOutSeconds. GetResult and GetResponse expose the code and the parsed reply.
 */
using System;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    /// <summary>
    /// Applies one response: the JSON is read into RES, then base-pre, pre-common, the request's
    /// handler, post-common and base-post run in that order. A pre-common or handler answer of
    /// PassThrough skips the steps up to base-post.
    /// </summary>
    public class RsCommandFunction<RES, RESArgs> : IRsFunction where RES : class
    {
        private RsCommandEvent<RES, RESArgs> m_commandEvent;
        private RsValrinorEvent<RES, RESArgs> m_valrinorEvent;
        private RESArgs m_args;
        private bool m_useRetry;
        private RsBasePreCommonResponse m_basePre;
        private RsBasePostCommonResponse m_basePost;
        private RsPreCommonResult m_preCommon;
        private RsPostCommonResult m_postCommon;

        /// <summary>
        /// Taken at construction, so IsExpired measures age from when this object was built.
        /// </summary>
        private DateTime m_startTime = RsTimeSystem.UtcNow;
        private bool m_isExecuted;
        /// <summary>
        /// Before anything settles the call, GetResult reports SERVER_TIMEOUT.
        /// </summary>
        private Ref_CmdResult m_cmdResult = Ref_CmdResult.SERVER_TIMEOUT;
        private RES m_response;

        public RsCommandFunction(RsCommandEvent<RES, RESArgs> res, RESArgs args, bool useRetry,
            RsBasePreCommonResponse basePre, RsBasePostCommonResponse basePost, RsPreCommonResult preCommon, RsPostCommonResult postCommon)
            : this(args, useRetry, basePre, basePost, preCommon, postCommon)
        {
            // Only one handler is ever set; the other stays null, and Run calls whichever is
            // present.
            m_commandEvent = res;
        }

        public RsCommandFunction(RsValrinorEvent<RES, RESArgs> res, RESArgs args, bool useRetry,
            RsBasePreCommonResponse basePre, RsBasePostCommonResponse basePost, RsPreCommonResult preCommon, RsPostCommonResult postCommon)
            : this(args, useRetry, basePre, basePost, preCommon, postCommon)
        {
            m_valrinorEvent = res;
        }

        private RsCommandFunction(RESArgs args, bool useRetry,
            RsBasePreCommonResponse basePre, RsBasePostCommonResponse basePost, RsPreCommonResult preCommon, RsPostCommonResult postCommon)
        {
            m_args = args;
            m_useRetry = useRetry;
            m_basePre = basePre;
            m_basePost = basePost;
            m_preCommon = preCommon;
            m_postCommon = postCommon;
        }

        public void Execute(Ref_CmdResult cmd)
        {
            Run(cmd, null, null);
        }

        // Http kind: the reply carries its own code in retCode.
        public void Execute(string json)
        {
            // The JSON is parsed twice: here as Res_Base only to read retCode, and again in Run as
            // RES.
            Res_Base resBase = RsNetFunction.ToObject<Res_Base>(json);
            Run((Ref_CmdResult)resBase.retCode, json, null);
        }

        public void Execute(Ref_CmdResult cmd, string json)
        {
            Run(cmd, json, null);
        }

        public void ExecuteValrinor(Ref_CmdResult cmd, string json, Res_ValrinorSubInfo subInfo)
        {
            Run(cmd, json, subInfo);
        }

        // The server asked for a daily data refresh first: no step runs, the caller reads the code.
        public void RefreshSetting()
        {
            // Setting m_isExecuted keeps IsExpired false from now on; m_response is left as it
            // was.
            m_isExecuted = true;
            m_cmdResult = Ref_CmdResult.REFRESHED_GAME_DATA;
        }

        public bool IsExpired()
        {
            // Example: with TimeOutSeconds 30, a call still unsettled 31 seconds after
            // construction is expired; once Run or RefreshSetting has set m_isExecuted, it never
            // is.
            return !m_isExecuted && (RsTimeSystem.UtcNow - m_startTime).TotalSeconds > RsNetwork.TimeOutSeconds;
        }

        public void TimeOut()
        {
            // A timeout carries no JSON, so the handler gets a null response and both base steps
            // get a null Res_Base.
            Run(Ref_CmdResult.SERVER_TIMEOUT, null, null);
        }

        public Ref_CmdResult GetResult()
        {
            return m_cmdResult;
        }

        public object GetResponse()
        {
            return m_response;
        }

        private void Run(Ref_CmdResult cmd, string json, Res_ValrinorSubInfo subInfo)
        {
            m_isExecuted = true;
            m_cmdResult = cmd;
            // Null or empty JSON gives a null response; resBase is also null when RES does not
            // derive from Res_Base.
            m_response = string.IsNullOrEmpty(json) ? null : RsNetFunction.ToObject<RES>(json);
            Res_Base resBase = m_response as Res_Base;

            if (m_basePre != null)
                m_basePre(resBase, subInfo, m_useRetry);

            // Starts as NextExecute, so with no pre-common step the handler still runs.
            eCommonResponse next = eCommonResponse.NextExecute;
            if (m_preCommon != null)
                next = m_preCommon(typeof(RES), cmd, null, m_useRetry);

            if (next == eCommonResponse.NextExecute)
            {
                // Only the sub-info handler receives subInfo; with neither handler set, next stays
                // NextExecute and post-common still runs.
                if (m_commandEvent != null)
                    next = m_commandEvent(cmd, m_response, m_args);
                else if (m_valrinorEvent != null)
                    next = m_valrinorEvent(cmd, m_response, m_args, subInfo);
            }

            // Post-common runs only when both pre-common and the handler answered NextExecute.
            if (next == eCommonResponse.NextExecute && m_postCommon != null)
                m_postCommon(typeof(RES), cmd, null, m_useRetry);

            // Runs on every path, including a timeout, where resBase is null.
            if (m_basePost != null)
                m_basePost(resBase, subInfo, m_useRetry);
        }
    }
}
