using System.Runtime.CompilerServices;

// The Kakao facade (its own assembly) calls the broker, Async and the internal result members.
[assembly: InternalsVisibleTo("ValrinorSDKKakao")]
[assembly: InternalsVisibleTo("Valrinor.Tests")]
