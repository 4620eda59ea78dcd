using System;

/// <summary>
/// Feed article record; the field comments give the meaning of state, type and the Y/N text fields.
/// </summary>
public class RsDBGameFeedArticle		//	GameFeedArticle이 이미 존재함
{
	//	기사그룹키
	public string	articleId;
	//	유저별 키
	public string	authorId;
	//	닉네임
	public string	nickname;
	//	레벨
	public int		level;
	//	기사상태 0: 정상, -1:차단, 삭제 -2
	public int		state;
	//	기사종류 0: 일반(null/소감) 1:깃프 2:레어깃프 3:베스트댓글(??)
	public int		type;
	//	기사본문
	public string 	content;
	//	카테고리
	public string	categoryId;
	//	기사등록시간
	public DateTime regDate;
	//	기사수정일시
	public DateTime	modDate;
	//	사랑해요 수
	public int		loveCount;
	//	코멘트 수
	public int		commentCount;
	//	필요 공개 레벨e
	public int		openLevel;
	//	푸쉬단계 1-5
	public string	pushStep;
	//	언어(KO)
	public string	lang;
	//	이미지 url
	public string	imageUrl;
	//	우호도
	public string	preferenceType;
 	//	코멘트허용(Y/N)
	public string	commentYn;
	//	구독여부(Y/N)
	public string	subscriptionState;
    //   가장 바람직한 댓글
	public string	bestComment;
	//	게임피드여부(user/admin)
	public string 	gameFeed;
	//	게임피드태그
	public string	tag;
	//	장식품 ID
	public string	value1;
	//	장식품 적용 유무
	public string	value2;

    public RsDBGameFeedArticle()
    {

    }

    //	기본값 참조 기반으로 새롭게 입력해줌
    public RsDBGameFeedArticle(ZenteDex.Network.WriteGameFeedArticle WriteArticle)
    {
		// The id joins author id and the current time as text, so two articles by one author in
		// the same time text get the same id.
		this.articleId = string.Format ("{0}-{1}", WriteArticle.authorId, ZenteDex.Network.RsTimeSystem.Now.ToString ());
		
		this.authorId = WriteArticle.authorId;
		this.nickname = WriteArticle.nickname;
		this.level = WriteArticle.level;
		this.state = 0;
		this.type = WriteArticle.type;
		this.content = WriteArticle.content;
		this.categoryId = string.Empty;
		this.regDate = ZenteDex.Network.RsTimeSystem.Now;
		this.modDate = ZenteDex.Network.RsTimeSystem.Now;
		this.loveCount = 0;
		this.commentCount = 0;
		this.openLevel = WriteArticle.openLevel;
		this.pushStep = string.Empty;
		this.lang = string.Empty;
		this.imageUrl = WriteArticle.imageUrl;
		this.preferenceType = string.Empty;
		this.commentYn = string.Empty;
		this.subscriptionState = string.Empty;
		this.bestComment = string.Empty;
		this.gameFeed = string.Empty;
		this.tag = WriteArticle.tag;
		this.value1 = WriteArticle.value1;
		this.value2 = WriteArticle.value2;
    }
}

public class RsDBArticleComment
{
	//	기사 그룹키
	public string	articleId;
	//	코멘트 번호
	public int		commentNo;
	//	상태 0: 정상, -1: 차단, -2: 삭제
	public int		state;
	//	코멘터Id
	public string	commenterId;
	//	내용
	public string	content;
	//	등록일시
	public DateTime regDate;
	//	수정일시
	public DateTime	modDate;
	//	사랑해요
	public int		loveCount;
	//	가장 바람직한 우호도 했는지 YYYY-MM-DD
	public string	preferenceType;

	public RsDBArticleComment()
	{
	}

	public RsDBArticleComment( ZenteDex.Network.WriteComment WriteComment )
	{
		this.articleId = WriteComment.articleId;
		// Left at zero here; the comment number is assigned elsewhere.
		this.commentNo = 0; //	이값 넣지않음.
		this.state = 0;
		this.commenterId = WriteComment.authorId;
		this.content = WriteComment.content;
		this.regDate = ZenteDex.Network.RsTimeSystem.Now;
		this.modDate = ZenteDex.Network.RsTimeSystem.Now;
		this.loveCount = 0;
		this.preferenceType = string.Empty;
	}
}
