using System;

namespace Valrinor.Internal
{
    class Uri
    {
        public Uri()
        {

        }

        static readonly string scheme = "NZSDK";

        private string build()
        {
            var target = "";
            var cmd = "";
            return string.Format("{0}://{1}.{2}", scheme, target, cmd);
        }
    }
}
