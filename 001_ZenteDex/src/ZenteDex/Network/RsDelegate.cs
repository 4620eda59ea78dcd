namespace ZenteDex.Network
{
    // The registered handler of one request type: the JSON of the request is read back into T
    // and handed to the handler (RsNetwork.Dispatch, Client kind).
    public class RsDelegate<T> : IRsDelegate where T : Req_Base
    {
        private RsHandler<T> m_func;

        public RsDelegate(RsHandler<T> func)
        {
            m_func = func;
        }

        public RsCmdResult Execute(string json)
        {
            T req = RsNetFunction.ToObject<T>(json);
            return m_func(req);
        }
    }
}
