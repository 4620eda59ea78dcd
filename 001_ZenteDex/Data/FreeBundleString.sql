CREATE TABLE FreeBundleString (String_ID INTEGER DEFAULT 0, Name_Kor TEXT DEFAULT '', MessageBoxType INTEGER DEFAULT 0, IsNotify INTEGER DEFAULT 0, IgnoreBackButton INTEGER DEFAULT 0, TextOkYes TEXT DEFAULT '', TextNo TEXT DEFAULT '', TextCancel TEXT DEFAULT '', Name_Eng TEXT DEFAULT '', Name_Jpn TEXT DEFAULT '');
INSERT INTO FreeBundleString (String_ID, Name_Eng) VALUES
(100, 'Button_Ok'),
(101, 'Button_Cancel'),
(102, 'Button_Yes'),
(103, 'Button_No'),
(104, 'Loading_Download'),
(105, 'Loading_Unzip'),
(106, 'Loading_Opening'),
(107, 'Game_Quit_Ask'),
(108, 'NOT_ENOUGH_STORAGE'),
(109, 'Patch_Failed'),
(1000, 'NZApplication_Start_Failed'),
(1001, 'NZAuth_Login_Failed'),
(1002, 'NZAuth_Login_IdpAccount_Is_Null'),
(1003, 'NZAuth_Logout_Failed'),
(1004, 'NZAuth_Resume_Failed'),
(1005, 'NZAuth_Connect_Failed'),
(1006, 'NZApplication_Start_Retry'),
(1007, 'NZAuth_Login_Retry'),
(2000, 'NZGameServer_Error'),
(7000, 'Option_Logout_Success'),
(7001, 'Option_Deactivate_Success');
UPDATE FreeBundleString SET Name_Kor = Name_Eng, Name_Jpn = Name_Eng;
UPDATE FreeBundleString SET MessageBoxType = 1, TextOkYes = 'OK', TextNo = 'No', TextCancel = 'Cancel';
