-- Run by BabeEx.exe: a folder, a download from http://127.0.0.1:8000/ and the text box.
print("example started")

dict_set_string("dirGroup", "dirPath", "example_folder/inner")
call_native("CreateDirectory")
print("dirRet=" .. dict_get_int("dirGroup", "dirRet", -1))

function event_downAddReadFile_response()
    local id = dict_get_int("response", "id", 0)
    print("error=" .. dict_get_int("request_" .. id, "error", 0))
    print("ret=" .. (dict_get_string("request_" .. id, "ret") or ""))
end

dict_set_int("request_execute", "id", 1)
dict_set_string("request_1", "url", "http://127.0.0.1:8000/")
call_native("HttpDownAddReadFile")

function OnTextBoxClosed(text, ret)
    print("text=" .. text .. " flag=" .. ret)
end

show_textbox("hello", "Example", 6, 1, 1, 20)
